using System;
using System.Linq;
using System.Globalization;
using System.Runtime.InteropServices;


namespace NVSSetup
{
	[ComVisible(false)]	
	class OscilloScopeMngr : IDisposable
	{
		private const string OscilloScopAddonProgID = "DLNVSOscilloscope.AddOnControl";

		/// <summary>
		/// COM object; released in Dispose through RemoveInstance and FinalReleaseComObject.
		/// </summary>
		private DLNVSOscilloscope.COscMngrClass geniusOscMgr;

		private DLNVSOscilloscope.COscilloscopeClass theOscilloscope;

		private ConfigManager.ConfigServer m_cfgSrv;
      
      public DLAddOn.IAddOnMonitor AddonMonitorCb;

      DLAddOn.AddOn addOn;

		private bool bIsDisposed = false;

		public bool Connected = false;

		public int X0 = 0;
		public int X1 = 0;
		public int AfPos=0;
		public int Acquismode=0;
		public int AnalogGain=0;
		public float DigitalGain=0;
		public string LUTOverride = null;
		public int LUTEntry= 0;
		public int Period=0;
		public int Exposure = 0;
		public bool FirstActivation=true;
		public string	ZoomFactor = "$ARRANGE$";
      
      public enum AddOnShowMode
      {
         csShowModeless = 0,     // Find or Show modeless: the oscilloscope will not be shown modal
         csShowModal = 1         // Find or Show modal: the oscilloscope will be shown showModal -- the starting addon will freeze until it has been closed
      };

		public enum OscilloscopeConnectionStatus
		{
			Connected=0,
			Error,
			NotConnected,
			ReplyReceived,
			WaitForReply
		}


		public OscilloScopeMngr( ConfigManager.ConfigServer cfgSrv )
		{
			m_cfgSrv = cfgSrv;
		}
		

		public void Dispose()
		{
			Dispose(true);
			// This object will be cleaned up by the Dispose method.
			// Therefore, you should call GC.SupressFinalize to
			// take this object off the finalization queue
			// and prevent finalization code for this object
			// from executing a second time.
			GC.SuppressFinalize(this);
		}


		/// <summary>
		/// Runs its cleanup once; the COM manager is released on both the Dispose and the finalizer
		/// path.
		/// </summary>
		protected void Dispose(bool Disposing)
		{
			// Check to see if Dispose has already been called.
			if(!bIsDisposed)
			{
				if (geniusOscMgr != null)
				{
					geniusOscMgr.RemoveInstance();
					Marshal.FinalReleaseComObject(geniusOscMgr);
					geniusOscMgr = null;
				}
				theOscilloscope = null;
				//Parent MUST be hosted outside 
				addOn = null;
				m_cfgSrv = null;
			}
			bIsDisposed = true;
		}

		~OscilloScopeMngr()
		{
			// Do not re-create Dispose clean-up code here.
			// Calling Dispose(false) is optimal in terms of
			// readability and maintainability.
			Dispose(false);
		}

		//Create the local service
		// Singleton if started from here
		//
		bool CreateOscilloscope()
		{
			if(geniusOscMgr == null)
			{
				geniusOscMgr = new DLNVSOscilloscope.COscMngrClass();
			}

			// Runs on every call even when the manager already exists, so the oscilloscope
			// reference is refreshed each start.
			theOscilloscope
				= (DLNVSOscilloscope.COscilloscopeClass)geniusOscMgr.GetSingleInstance(m_cfgSrv,false);

			// Set true unconditionally; the instance returned above is not checked.
			Connected = true;

			return Connected;
		}

		public bool DisconnectOscilloscope()
		{
			DLNVSOscilloscope.ConnectionStatusEnum s = theOscilloscope.ConnectionStatus;
			// Disconnect returns true on success, so Connected becomes false when it worked.
			Connected = !theOscilloscope.Disconnect();
			return Connected;
		}

		/// <summary>
		/// Builds the argument from the fields last saved by SaveConfiguration, so a restart reuses
		/// the previous settings.
		/// </summary>
		public bool StartOscilloscope(AddOnShowMode mode,short clustIdx,short devIdx)
		{
         //Addon startup overloaded
			return StartOscilloscope(createOscilloscopeParamString(),mode,clustIdx,devIdx);
		}

		//Parameters:
		//Argument		-> String of param to interact with the addOn
		//Mode			-> 0 modeless, 1 modal
		//Note:Oscilloscope visibile by default
		public bool StartOscilloscope(string Argument,AddOnShowMode mode,short clustIdx,short devIdx)
		{
			//Starts the oscilloscope back again
			CreateOscilloscope();
			// Cleared before the request so a failed create does not leave the previous add-on in
			// place.
			addOn = null;
         // AddonMonitorCb must be assigned before starting, or this line throws.
         if(!AddonMonitorCb.AddOnCreateRequest(OscilloScopAddonProgID,clustIdx,devIdx,Argument,(short)mode,ref addOn))
				return false;

			//Reconfigure yourself after oscilloscope start for future
			SaveConfiguration();
			return (theOscilloscope.LastError == DLNVSOscilloscope.OscilloscopeErrorsEnum.csOscErrNoError);
		}

		public OscilloscopeConnectionStatus ConnectionStatus
		{
			get
			{
				// Any status not listed below is reported as Error.
				OscilloscopeConnectionStatus oConnectionStatus = OscilloscopeConnectionStatus.Error;
				switch(theOscilloscope.ConnectionStatus)
				{
				case DLNVSOscilloscope.ConnectionStatusEnum.csOscConnectionStatusConnected:
					oConnectionStatus = OscilloscopeConnectionStatus.Connected;
					break;
				case DLNVSOscilloscope.ConnectionStatusEnum.csOscConnectionStatusError:
					oConnectionStatus = OscilloscopeConnectionStatus.Error;
					break;
				case DLNVSOscilloscope.ConnectionStatusEnum.csOscConnectionStatusNotConnected:
					oConnectionStatus = OscilloscopeConnectionStatus.NotConnected;
					break;
				case DLNVSOscilloscope.ConnectionStatusEnum.csOscConnectionStatusWaitForReply:
					oConnectionStatus = OscilloscopeConnectionStatus.WaitForReply;
					break;
				case DLNVSOscilloscope.ConnectionStatusEnum.csOscConnectionStatusReplyReceived:
					oConnectionStatus = OscilloscopeConnectionStatus.ReplyReceived;
					break;
				}
				return oConnectionStatus;
			}
		}

		//Note function could be simplified but its clear as is
		void SaveConfiguration()
		{
			AfPos					= theOscilloscope.AFPos;
			// An unlisted acquisition mode keeps the previous Acquismode value.
			switch(theOscilloscope.AcquisitionMode)
			{
			case DLNVSOscilloscope.AcquisitionModes.csOscCalibrateSumHideCalib:
				Acquismode 			= 0;
                break;
            case DLNVSOscilloscope.AcquisitionModes.csOscCalibrateSumShowCalib:
                Acquismode = 1;
                break;
            case DLNVSOscilloscope.AcquisitionModes.csOscOverlappedViews:
                Acquismode = 2;
                break;
		    default:
                break;
			}

         AnalogGain			= theOscilloscope.AnalogGain;
			DigitalGain			= (float) theOscilloscope.DigitalGain;
			// An unlisted LUT mode keeps the previous LUTOverride string.
			switch(theOscilloscope.LUTOverride)
			{
			case DLNVSOscilloscope.LUTOverrideEnum.csLUTNoOverride:
				LUTOverride		= "$OFF$";
				break;
			case DLNVSOscilloscope.LUTOverrideEnum.csLUTRampOverride:
				LUTOverride		= "$RAMP$";
				break;
			case DLNVSOscilloscope.LUTOverrideEnum.csLUTImageLUTOverride:
				LUTOverride		= "$TRANSPARENT$";
				break;
			}
			LUTEntry			= theOscilloscope.LookUpTableEntry;
			Period			= theOscilloscope.Period;
			Exposure			= theOscilloscope.ExposurePeriodRate;
			X0				= theOscilloscope.get_RangeX0(0);
			X1				= theOscilloscope.get_RangeX1(0);
			ZoomFactor		= theOscilloscope.get_RangeZoom(1).ToString();
		}

		//Utility function to get directly the param string to pass to oscilloscope
		string createOscilloscopeParamString()
		{
			// Fixed en-US format so DigitalGain is always written with a dot, e.g. 1.5 becomes
			// "1.50", whatever the machine culture.
			NumberFormatInfo	f	= new CultureInfo("en-US").NumberFormat;
			return 
				string.Format("Cursor1={0};" +
				"Cursor2={1};" +
				"Period={2};" +
				"AfPos={3};" +
				"Start=true;" +
				"Colors=on;" +
				"LUTEntry={4};" +
				"LUTOverride={5};" +
				"Exposure={6};" +
				"ZoomFactor={7};" +
				"DigitalGain={8};" +
				"AnalogGain={9};" +
				"Acquismode={10}",
				X0,
				X1,
				Period,
				AfPos,
				LUTEntry,
				LUTOverride,
				Exposure,
				ZoomFactor,
				DigitalGain.ToString("0.00",f),
				AnalogGain,
				Acquismode);
		}
		/// <summary>
		/// Builds the same parameter layout from explicit values, with LUT override, zoom and
		/// acquisition mode fixed to defaults instead of the saved fields.
		/// </summary>
		public string CreateOscilloscopeParamString(int iCur1,int iCur2,int Period,int AfPos, int LUT,int Exp,float DigitalGain,int AnalogGain)
		{
			NumberFormatInfo	f	= new CultureInfo("en-US").NumberFormat;
			return 
				string.Format("Cursor1={0};" +
				"Cursor2={1};" +
				"Period={2};" +
				"AfPos={3};" +
				"Start=true;" +
				"Colors=on;" +
				"LUTEntry={4};" +
				"LUTOverride=$OFF$;" +
				"Exposure={5};" +
				"ZoomFactor=$ARRANGE$;" +
				"DigitalGain={6};" +
				"AnalogGain={7};" +
				"Acquismode=0",
				iCur1,iCur2,Period,AfPos,LUT,
				Exp,
				DigitalGain.ToString("0.00",f),
				AnalogGain);
		}
	}
}
