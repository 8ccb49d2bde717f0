/*
 * Declares a dual COM interface of thirteen methods working on devices, packages, configurations
 * and files; every method returns bool for success except GetSAPObject, which returns a SAPObject.
 * ScriptObject___v1 repeats these methods under the same DispIds. Because the interface is dual,
 * vtable slots follow declaration order, so members must keep this order to stay matched with the
 * COM side.
 */
namespace Genius
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// FDual lets callers bind either through the vtable or through IDispatch by the DispIds below.
    /// </summary>
    [ComImport, Guid("A13BEED7-9913-4DED-B75D-B3EBBD3DD40C"), TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface _ScriptObject
    {
        /// <summary>
        /// An omitted DeviceAddress becomes 0 through DefaultParameterValue, as with
        /// DownloadPackage.
        /// </summary>
        [DispId(0x6003000a), MethodImpl(MethodImplOptions.InternalCall)]
        bool SetDefaults([In, Optional, DefaultParameterValue((short) 0)] short DeviceAddress);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003000b)]
        bool DownloadPackage([In, MarshalAs(UnmanagedType.BStr)] string PackageName, [In, Optional, DefaultParameterValue((short) 0)] short DeviceAddress);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003000c)]
        bool Backup([In, MarshalAs(UnmanagedType.BStr)] string TargetFile);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003000d)]
        bool Restore([In, MarshalAs(UnmanagedType.BStr)] string TargetFile);
        /// <summary>
        /// The returned pointer is marshaled as a COM interface of type SAPObject.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003000e)]
        SAPObject GetSAPObject([In] int SAPID);
        [DispId(0x60030011), MethodImpl(MethodImplOptions.InternalCall)]
        bool Replace([In, MarshalAs(UnmanagedType.BStr)] string TargetFile);
        [DispId(0x60030015), MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(TypeLibFuncFlags.FHidden)]
        bool SetLoginLevel([In] ConfigManager.__MIDL___MIDL_itf_ConfigManager_0239_0001 NewLevel, [In, MarshalAs(UnmanagedType.BStr)] string Password);
        /// <summary>
        /// Device addresses from here on are bytes, limiting them to 0 to 255.
        /// </summary>
        [DispId(0x60030016), MethodImpl(MethodImplOptions.InternalCall)]
        bool GetConfiguration([In] byte DeviceAddress);
        /// <summary>
        /// An omitted Temporary is passed as false, since Optional without a default value gives a
        /// bool false.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030018)]
        bool SendConfiguration([In] byte DeviceAddress, [In, Optional] bool Temporary);
        [DispId(0x60030019), MethodImpl(MethodImplOptions.InternalCall)]
        bool OpenConfiguration([In, MarshalAs(UnmanagedType.BStr)] string TargetFile);
        /// <summary>
        /// IncludePackage and Overwrite each become false when the caller leaves them out.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003001a)]
        bool SaveConfiguration([In, MarshalAs(UnmanagedType.BStr)] string TargetFile, [In, Optional] bool IncludePackage, [In, Optional] bool Overwrite);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003001b)]
        bool GetFile([In, MarshalAs(UnmanagedType.BStr)] string TargetFile, [In, MarshalAs(UnmanagedType.BStr)] string LogicalName, [In] byte DeviceAddress);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003001c)]
        bool SendFile([In, MarshalAs(UnmanagedType.BStr)] string SourceFile, [In, MarshalAs(UnmanagedType.BStr)] string LogicalName, [In] byte DeviceAddress);
    }
}
