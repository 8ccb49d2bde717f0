/*
 * Declares a COM interface repeating all thirteen methods of _ScriptObject under the same DispIds
 * and adding nine properties, seven read-write and two read-only error reports. Every method
 * returns a bool except GetSAPObject, which hands back another COM object. With no InterfaceType
 * attribute the runtime treats the interface as dual, so calls bind to vtable slots in declaration
 * order, properties first and accessors included; adding, removing or reordering any member shifts
 * every later slot and misroutes calls.
 */
namespace Genius
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The Guid identifies this interface to QueryInterface; a mismatch with the COM side makes
    /// casts to it fail.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FHidden), Guid("C563A20F-444A-4D4B-A590-95165355C796")]
    public interface ScriptObject___v1
    {
        /// <summary>
        /// Getter and setter share one DispId; IDispatch tells them apart by the property-get or
        /// property-put flag, not by number.
        /// </summary>
        [DispId(0x68030008)]
        bool MaskErrors { [DispId(0x68030008), MethodImpl(MethodImplOptions.InternalCall)] get; [param: In][DispId(0x68030008), MethodImpl(MethodImplOptions.InternalCall)] set; }

        [DispId(0x68030007)]
        DLPROTLib.__MIDL___MIDL_itf_DLProt_0000_0001 TransportType { [DispId(0x68030007), MethodImpl(MethodImplOptions.InternalCall)] get; [param: In][DispId(0x68030007), MethodImpl(MethodImplOptions.InternalCall)] set; }

        [DispId(0x68030006)]
        short SerialPort { [DispId(0x68030006), MethodImpl(MethodImplOptions.InternalCall)] get; [param: In][DispId(0x68030006), MethodImpl(MethodImplOptions.InternalCall)] set; }

        [DispId(0x68030005)]
        int IPPort { [DispId(0x68030005), MethodImpl(MethodImplOptions.InternalCall)] get; [param: In][DispId(0x68030005), MethodImpl(MethodImplOptions.InternalCall)] set; }

        /// <summary>
        /// HostAddress and LogFileName cross the boundary as BStr in both directions, unlike the
        /// numeric properties around them.
        /// </summary>
        [DispId(0x68030004)]
        string HostAddress { [return: MarshalAs(UnmanagedType.BStr)][DispId(0x68030004), MethodImpl(MethodImplOptions.InternalCall)] get; [param: In, MarshalAs(UnmanagedType.BStr)][DispId(0x68030004), MethodImpl(MethodImplOptions.InternalCall)] set; }

        [DispId(0x68030003)]
        short ClusterAddress { [DispId(0x68030003), MethodImpl(MethodImplOptions.InternalCall)] get; [param: In][DispId(0x68030003), MethodImpl(MethodImplOptions.InternalCall)] set; }

        [DispId(0x68030002)]
        string LogFileName { [return: MarshalAs(UnmanagedType.BStr)][DispId(0x68030002), MethodImpl(MethodImplOptions.InternalCall)] get; [param: In, MarshalAs(UnmanagedType.BStr)][DispId(0x68030002), MethodImpl(MethodImplOptions.InternalCall)] set; }

        /// <summary>
        /// LastErrorNumber and LastErrorText have getters only, so callers can read them but never
        /// assign them through this interface.
        /// </summary>
        [DispId(0x68030001)]
        int LastErrorNumber { [DispId(0x68030001), MethodImpl(MethodImplOptions.InternalCall)] get; }

        [DispId(0x68030000)]
        string LastErrorText { [return: MarshalAs(UnmanagedType.BStr)][DispId(0x68030000), MethodImpl(MethodImplOptions.InternalCall)] get; }

        /// <summary>
        /// When DeviceAddress is omitted, DefaultParameterValue supplies 0; DownloadPackage below
        /// defaults the same way.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003000a)]
        bool SetDefaults([In, Optional, DefaultParameterValue((short) 0)] short DeviceAddress);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003000b)]
        bool DownloadPackage([In, MarshalAs(UnmanagedType.BStr)] string PackageName, [In, Optional, DefaultParameterValue((short) 0)] short DeviceAddress);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003000c)]
        bool Backup([In, MarshalAs(UnmanagedType.BStr)] string TargetFile);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003000d)]
        bool Restore([In, MarshalAs(UnmanagedType.BStr)] string TargetFile);
        /// <summary>
        /// The result is marshaled as a COM interface pointer typed SAPObject; SAPID is passed as a
        /// plain int.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003000e)]
        SAPObject GetSAPObject([In] int SAPID);
        [DispId(0x60030011), MethodImpl(MethodImplOptions.InternalCall)]
        bool Replace([In, MarshalAs(UnmanagedType.BStr)] string TargetFile);
        /// <summary>
        /// FHidden only hides this member in the type library; it stays callable, with Password
        /// passed as a BStr.
        /// </summary>
        [TypeLibFunc(TypeLibFuncFlags.FHidden), DispId(0x60030015), MethodImpl(MethodImplOptions.InternalCall)]
        bool SetLoginLevel([In] ConfigManager.__MIDL___MIDL_itf_ConfigManager_0239_0001 NewLevel, [In, MarshalAs(UnmanagedType.BStr)] string Password);
        /// <summary>
        /// This and the later configuration and file methods take DeviceAddress as a byte, so only
        /// 0 to 255 fit, while SetDefaults and DownloadPackage take a short.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030016)]
        bool GetConfiguration([In] byte DeviceAddress);
        /// <summary>
        /// An omitted Temporary arrives as false, the default C# gives a bool marked Optional
        /// without DefaultParameterValue.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030018)]
        bool SendConfiguration([In] byte DeviceAddress, [In, Optional] bool Temporary);
        [DispId(0x60030019), MethodImpl(MethodImplOptions.InternalCall)]
        bool OpenConfiguration([In, MarshalAs(UnmanagedType.BStr)] string TargetFile);
        /// <summary>
        /// IncludePackage and Overwrite both become false when omitted, for the same Optional rule.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003001a)]
        bool SaveConfiguration([In, MarshalAs(UnmanagedType.BStr)] string TargetFile, [In, Optional] bool IncludePackage, [In, Optional] bool Overwrite);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003001b)]
        bool GetFile([In, MarshalAs(UnmanagedType.BStr)] string TargetFile, [In, MarshalAs(UnmanagedType.BStr)] string LogicalName, [In] byte DeviceAddress);
        /// <summary>
        /// SendFile mirrors GetFile: a local file name, a LogicalName and a byte device address,
        /// with success reported as bool.
        /// </summary>
        [DispId(0x6003001c), MethodImpl(MethodImplOptions.InternalCall)]
        bool SendFile([In, MarshalAs(UnmanagedType.BStr)] string SourceFile, [In, MarshalAs(UnmanagedType.BStr)] string LogicalName, [In] byte DeviceAddress);
    }
}
