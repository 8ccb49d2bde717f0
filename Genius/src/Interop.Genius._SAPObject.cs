/*
 * Declares a dual COM interface of four members for one connection: Connect to a short device
 * address, SendData with a BStr, ReceiveData into a VARIANT, and Disconnect. All but Disconnect
 * report success as bool.
 */
namespace Genius
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable), Guid("E99E3649-5324-4ED6-88AA-80C824A648E4")]
    public interface _SAPObject
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030002)]
        bool Connect([In] short DeviceAddress);
        [DispId(0x60030003), MethodImpl(MethodImplOptions.InternalCall)]
        void Disconnect();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030004)]
        bool SendData([In, MarshalAs(UnmanagedType.BStr)] string Data);
        /// <summary>
        /// Data is a VARIANT marshaled both ways, so the callee can write the received value back
        /// into it; an omitted Timeout becomes 0x1388, which is 5000.
        /// </summary>
        [DispId(0x60030005), MethodImpl(MethodImplOptions.InternalCall)]
        bool ReceiveData([In, Out, MarshalAs(UnmanagedType.Struct)] ref object Data, [In, Optional, DefaultParameterValue(0x1388)] int Timeout);
    }
}
