/*
 * Names nine event kinds in a COM-visible enum, numbered from zero in order, so
 * EnginePackageInfoEvt is 0 and EngineTxLineReached is 8.
 */
using System;
using System.Runtime.InteropServices;

namespace DecoderServiceLib
{
	[Guid("8BEFF6C6-1D29-4A30-A392-9F3EE39A4301")]
	public enum DecoderEventConstants
	{
		EnginePackageInfoEvt,
		EngineCodeInfoEvt,
		PhPackageInfoEvt,
		PhCodeInfoEvt,
		ConveyorImageEvt,
		SymbolImageEvt,
		StatusInformationEvt,
		StatiticsDataEvt,
		EngineTxLineReached
	}
}
