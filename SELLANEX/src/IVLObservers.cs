using System;

namespace SELLANEX
{
	/// <summary>
	/// Receives the service's images and the conveyor speed for the active-slave views.
	/// </summary>
	public interface IVLGraphicsObserver
	{
		void OnConveyorImageAvailable(int iSlaveId, Array ConvPositions, Array pixelData);
		void OnSymbolImageAvailable(int iSlaveId, int iWidth, int iHeight, Array ImgData);
		void OnImageBufferAcquired();
		void OnSpeedInformation(int SlaveNum, int ScanRate, int Speed);
	}

	/// <summary>
	/// Receives the active slave's engine packages and codes (Frame Results).
	/// </summary>
	public interface IVLEnginePackageObserver
	{
		void OnEnginePackageInfo(int Source, int PkgNum, int HostId, int HostIdAdvance, int NumCodes, int Height, int Speed, int Orientation, int XLeft, int XRight, long YStart, long YStop);
		void OnEngineCodeInfo(int Source, int PkgNum, int TextLength, string Text,
				   string AimCodeId, string ExtraData, int CenterX, long CenterY, int Height,
				   int x0, long y0, int x1, long y1, int x2, long y2, int x3, long y3,
				   int Symbology, int Modifier, int CodeType);
	}

	/// <summary>
	/// Receives the packages and codes of the whole system (Decode Results).
	/// </summary>
	public interface IVLPhPackageObserver
	{
		void OnPhPackageInfo(int PkgNum, int HostId, int NumCodes, int Height, int Speed, int Orientation,
							 int TotalReadingsMask, int XLeft, int XRight, long YStart, long YStop,
							 int OutStatus, string DelayString, string VolumeString);
		void OnPhCodeInfo(int PkgNum, int ReadingsMask, int TextLength, string Text, string AimCodeId, string ExtraData,
						  int CenterX, long CenterY, int Height, int x0, long y0, int x1, long y1, int x2, long y2,
						  int x3, long y3, int Symbology, int Modifier, int CodeType);
	}

	/// <summary>
	/// Receives the statistics status and data (Statistics window).
	/// </summary>
	public interface IVLStatisticsObserver
	{
		void OnStatisticsStatusChange(string Status, string ShortBeginTime, string ShortEndTime, string LongBeginTime, string LongEndTime);
		void OnStatisticsDataUpdate(Array CountersDataArray, Array GaugesDataArray);
	}

	/// <summary>
	/// Receives the status array and message list (Status Information window).
	/// </summary>
	public interface IVLStatusInfoObserver
	{
		void OnStatusInformation(Array StatusArray, string MessageList);
	}
}
