/*
 * Declares the COM-creatable ScriptObject class for managed callers. Every member is extern with
 * InternalCall, so the bodies live in the COM object, each call is dispatched to it, and the
 * DispId fixes which member is meant. The settable properties are read by the methods, which act
 * on a device or on configuration, backup and package files and each return a bool.
 * ClassInterfaceType.None means no class interface is generated, so callers go through the
 * implemented interfaces.
 */
namespace Genius
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The ScriptObject defcls for the ScriptObject coclass.
    /// </summary>
    /// <remarks>
    /// The imported type from the type library.
    /// </remarks>
    [ComImport]
    [Guid("C07788CA-5A27-4062-8305-06C085074348")]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class ScriptObjectClass : _ScriptObject, ScriptObject
    {
        /// <summary>
        /// The properties of ScriptObject___v1, with its DispIds; they select the device that the
        /// methods act on and tell why the last call failed.
        /// </summary>
        [DispId(1745027080)]
        public virtual extern bool MaskErrors { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }

        /// <summary>
        /// Typed by an enum generated in DLPROTLib; the getter and setter each go straight to the
        /// COM object.
        /// </summary>
        [DispId(1745027079)]
        public virtual extern DLPROTLib.__MIDL___MIDL_itf_DLProt_0000_0001 TransportType { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }

        [DispId(1745027078)]
        public virtual extern short SerialPort { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }

        [DispId(1745027077)]
        public virtual extern int IPPort { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }

        /// <summary>
        /// Marshalled as a BSTR in both directions.
        /// </summary>
        [DispId(1745027076)]
        public virtual extern string HostAddress { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall)] get; [param: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall)] set; }

        [DispId(1745027075)]
        public virtual extern short ClusterAddress { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }

        [DispId(1745027074)]
        public virtual extern string LogFileName { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall)] get; [param: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall)] set; }

        /// <summary>
        /// Read-only, with only a getter, like LastErrorText below.
        /// </summary>
        [DispId(1745027073)]
        public virtual extern int LastErrorNumber { [MethodImpl(MethodImplOptions.InternalCall)] get; }

        [DispId(1745027072)]
        public virtual extern string LastErrorText { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall)] get; }

        /// <summary>
        /// The DispId and default value must be the same as in ScriptObject___v0.
        /// </summary>
        [DispId(1610809354)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool SetDefaults([In] short DeviceAddress = 0);
        
        /// <summary>
        /// DeviceAddress is 0 when omitted, the same default as SetDefaults.
        /// </summary>
        [DispId(1610809355)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool DownloadPackage([In] [MarshalAs(UnmanagedType.BStr)] string PackageName, [In] short DeviceAddress = 0);
        
        /// <summary>
        /// Backup, Restore and Replace take only a file path and no device address.
        /// </summary>
        [DispId(1610809356)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool Backup([In] [MarshalAs(UnmanagedType.BStr)] string TargetFile);
        
        [DispId(1610809357)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool Restore([In] [MarshalAs(UnmanagedType.BStr)] string TargetFile);
        
        /// <summary>
        /// The SAPID is a plain int; the add-on passes (int)Genius.SAPIDEnum.SAPCalibration in the
        /// same way when it connects. The result comes back as an interface pointer.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(1610809358)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern SAPObject GetSAPObject([In] int SAPID);
        
        [DispId(1610809361)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool Replace([In] [MarshalAs(UnmanagedType.BStr)] string TargetFile);
        
        /// <summary>
        /// FHidden hides the method from type-library browsers, but it stays callable. The level
        /// uses a ConfigManager enum, and the password goes as a BSTR.
        /// </summary>
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        [DispId(1610809365)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool SetLoginLevel([In] ConfigManager.__MIDL___MIDL_itf_ConfigManager_0239_0001 NewLevel, [In] [MarshalAs(UnmanagedType.BStr)] string Password);
        
        /// <summary>
        /// DeviceAddress is a byte here and in the file and configuration methods below, but a
        /// short in SetDefaults and DownloadPackage, so a short address must be cast.
        /// </summary>
        [DispId(1610809366)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool GetConfiguration([In] byte DeviceAddress);
        
        /// <summary>
        /// Temporary is optional with no stated default, so an omitted argument is passed as false.
        /// </summary>
        [DispId(1610809368)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool SendConfiguration([In] byte DeviceAddress, [In] [Optional] bool Temporary);
        
        [DispId(1610809369)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool OpenConfiguration([In] [MarshalAs(UnmanagedType.BStr)] string TargetFile);
        
        /// <summary>
        /// IncludePackage and Overwrite are both optional and are false when omitted.
        /// </summary>
        [DispId(1610809370)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool SaveConfiguration([In] [MarshalAs(UnmanagedType.BStr)] string TargetFile, [In] [Optional] bool IncludePackage, [In] [Optional] bool Overwrite);
        
        /// <summary>
        /// GetFile names its target file first, and SendFile below names its source file first;
        /// both then take LogicalName and the device address.
        /// </summary>
        [DispId(1610809371)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool GetFile([In] [MarshalAs(UnmanagedType.BStr)] string TargetFile, [In] [MarshalAs(UnmanagedType.BStr)] string LogicalName, [In] byte DeviceAddress);
        
        [DispId(1610809372)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool SendFile([In] [MarshalAs(UnmanagedType.BStr)] string SourceFile, [In] [MarshalAs(UnmanagedType.BStr)] string LogicalName, [In] byte DeviceAddress);
    }
}
