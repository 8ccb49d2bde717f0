/*
 * Declares managed views of COM types so .NET code can create and call components through interop.
 * None of the members has a managed body: each is extern with InternalCall, so the runtime
 * forwards every call to the underlying COM object. The hidden ScriptObject___v0 interface holds
 * settings properties and operations that mostly return bool, with read-only LastErrorNumber and
 * LastErrorText beside them. Its GetSAPObject method hands back a SAPObject interface, and
 * SAPObjectClass implements that interface alongside DLAddOn.IDLProtocolMonitor.
 */
namespace Genius
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The CTerminalMonitor defcls for the CTerminalMonitor coclass.
    /// </summary>
    /// <remarks>
    /// The imported type from the type library.
    /// </remarks>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.ReadabilityRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification="This name was imported from the Type Library, so we must not modify it.")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification="This name was imported from the Type Library, so we must not modify it.")]
    [ComImport]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", Justification="This name was imported from the Type Library, so we must not modify it.")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [Guid("F6506E3C-EE2A-11D5-B4B0-002018B8B090")]
    [ClassInterface(ClassInterfaceType.None)]
    public class CTerminalMonitorClass : _CTerminalMonitor, CTerminalMonitor, DLPROTLib.ITerminalMonitor
    {
        /// <summary>
        /// This member has no DispId of its own, so callers reach it through the interfaces the
        /// class lists. Data is passed by ref with In and Out, so the array is marshaled to the COM
        /// side and copied back, and the caller's variable may hold a different array afterwards.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void TerminalData([In] [ComAliasName("DLPROTLib.TermDataTypeEnum")] DLPROTLib.TermDataTypeEnum TermDataType, [In] [Out] ref System.Array Data);
    }
    
    /// <summary>
    /// This interface is hidden in the type library. Member DispIds must stay
    /// exactly as imported, because late-bound calls are matched by number, not by name.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", Justification="This name was imported from the Type Library, so we must not modify it.")]
    [ComImport]
    [Guid("067903EE-8291-4FA8-91AE-4399BE433AE5")]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface ScriptObject___v0
    {
        /// <summary>
        /// This property DispId must match the type library. ScriptObjectClass lists it too, with
        /// the same DispId.
        /// </summary>
        [DispId(1745027080)]
        bool MaskErrors
        {
            // The getter and setter each repeat the property's DispId, and all three must stay
            // equal or late-bound get and put calls will not reach this property.
            [DispId(1745027080)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            // The param target applies In to the setter's implicit value parameter, so the value
            // is marshaled only toward the COM object.
            [param: In]
            [DispId(1745027080)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// TransportType is typed by an enum from the DLPROTLib library, so assigned values must be
        /// valid members of that enum.
        /// </summary>
        [DispId(1745027079)]
        DLPROTLib.__MIDL___MIDL_itf_DLProt_0000_0001 TransportType
        {
            [DispId(1745027079)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [param: In]
            [DispId(1745027079)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// SerialPort is a 16-bit short while IPPort is a 32-bit int; changing either type changes
        /// the width the marshaler passes and breaks the call.
        /// </summary>
        [DispId(1745027078)]
        short SerialPort
        {
            [DispId(1745027078)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [param: In]
            [DispId(1745027078)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }
        
        [DispId(1745027077)]
        int IPPort
        {
            // IPPort is a signed int, so a port number above 65535 still compiles and is passed
            // through unchanged.
            [DispId(1745027077)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [param: In]
            [DispId(1745027077)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }
        
        [DispId(1745027076)]
        string HostAddress
        {
            // The string comes back as a BSTR, which the marshaler converts to a managed string
            // and frees.
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(1745027076)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            // The setter marshals the managed string into a new BSTR for the duration of the call.
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            [DispId(1745027076)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }
        
        [DispId(1745027075)]
        short ClusterAddress
        {
            [DispId(1745027075)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [param: In]
            [DispId(1745027075)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }
        
        [DispId(1745027074)]
        string LogFileName
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(1745027074)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            [DispId(1745027074)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// LastErrorNumber has only a getter, so assigning it will not compile.
        /// </summary>
        [DispId(1745027073)]
        int LastErrorNumber
        {
            [DispId(1745027073)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
        
        /// <summary>
        /// 1745027072 is hex 0x68030000, so the nine properties run from 0x68030000 here up to
        /// 0x68030008 for MaskErrors.
        /// </summary>
        [DispId(1745027072)]
        string LastErrorText
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(1745027072)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
        
        /// <summary>
        /// With no InterfaceType attribute this ComImport interface is treated as dual, so member
        /// order also fixes the vtable slots and reordering members breaks early-bound calls. The
        /// default of 0 is compiled into each caller that omits DeviceAddress.
        /// </summary>
        [DispId(1610809354)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool SetDefaults([In] short DeviceAddress = 0);
        
        /// <summary>
        /// PackageName must be supplied, and DeviceAddress again falls back to 0 when omitted.
        /// </summary>
        [DispId(1610809355)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool DownloadPackage([In] [MarshalAs(UnmanagedType.BStr)] string PackageName, [In] short DeviceAddress = 0);
        
        [DispId(1610809356)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool Backup([In] [MarshalAs(UnmanagedType.BStr)] string TargetFile);
        
        [DispId(1610809357)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool Restore([In] [MarshalAs(UnmanagedType.BStr)] string TargetFile);
        
        /// <summary>
        /// The result is marshaled as a COM interface pointer and wrapped for managed use as a
        /// SAPObject.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(1610809358)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        SAPObject GetSAPObject([In] int SAPID);
        
        [DispId(1610809361)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool Replace([In] [MarshalAs(UnmanagedType.BStr)] string TargetFile);
        
        /// <summary>
        /// This member is hidden in the type library. It still shares DispId
        /// 1610809365 with the class member below.
        /// </summary>
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        [DispId(1610809365)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool SetLoginLevel([In] ConfigManager.__MIDL___MIDL_itf_ConfigManager_0239_0001 NewLevel, [In] [MarshalAs(UnmanagedType.BStr)] string Password);
        
        [DispId(1610809366)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool GetConfiguration([In] byte DeviceAddress);
        
        /// <summary>
        /// Temporary is Optional with no stated default, so a C# caller that omits it passes false.
        /// </summary>
        [DispId(1610809368)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool SendConfiguration([In] byte DeviceAddress, [In] [Optional] bool Temporary);
        
        [DispId(1610809369)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool OpenConfiguration([In] [MarshalAs(UnmanagedType.BStr)] string TargetFile);
        
        /// <summary>
        /// Both IncludePackage and Overwrite are false when omitted, so a call with only TargetFile
        /// asks for neither.
        /// </summary>
        [DispId(1610809370)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool SaveConfiguration([In] [MarshalAs(UnmanagedType.BStr)] string TargetFile, [In] [Optional] bool IncludePackage, [In] [Optional] bool Overwrite);
        
        /// <summary>
        /// DeviceAddress is a byte here but a short in SetDefaults and DownloadPackage, so only
        /// addresses 0 to 255 fit this call.
        /// </summary>
        [DispId(1610809371)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool GetFile([In] [MarshalAs(UnmanagedType.BStr)] string TargetFile, [In] [MarshalAs(UnmanagedType.BStr)] string LogicalName, [In] byte DeviceAddress);
        
        /// <summary>
        /// The argument order matches GetFile, with the local file first, then LogicalName, then
        /// DeviceAddress.
        /// </summary>
        [DispId(1610809372)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool SendFile([In] [MarshalAs(UnmanagedType.BStr)] string SourceFile, [In] [MarshalAs(UnmanagedType.BStr)] string LogicalName, [In] byte DeviceAddress);
    }
    
    /// <summary>
    /// The SAPID enum.
    /// </summary>
    /// <remarks>
    /// The imported type from the type library.
    /// </remarks>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", Justification="This name was imported from the Type Library, so we must not modify it.")]
    [Guid("BFF9C6B5-07F9-4579-A147-65B78B046827")]
    public enum SAPIDEnum
    {
        
        /// <summary>
        /// SAPCalibration. The value of this constant is 35.
        /// </summary>
        SAPCalibration = 35,
        
        /// <summary>
        /// SAPProduction. The value of this constant is 48.
        /// </summary>
        SAPProduction = 48,
        
        /// <summary>
        /// SAPDiagnostic. The value of this constant is 36.
        /// </summary>
        SAPDiagnostic = 36,
        
        /// <summary>
        /// SAPMIB. The value of this constant is 45.
        /// </summary>
        SAPMIB = 45,
    }
    
    /// <summary>
    /// The SAPObject defcls for the SAPObject coclass.
    /// </summary>
    /// <remarks>
    /// The imported type from the type library.
    /// </remarks>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", Justification="This name was imported from the Type Library, so we must not modify it.")]
    [ComImport]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("E56D0D24-B48B-4503-BC25-8E45D7D595C1")]
    public class SAPObjectClass : _SAPObject, SAPObject, DLAddOn.IDLProtocolMonitor
    {
        /// <summary>
        /// 1610809346 is hex 0x60030002; the other SAPObject methods follow one apart, up to
        /// 0x60030005 for ReceiveData.
        /// </summary>
        [DispId(1610809346)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool Connect([In] short DeviceAddress);
        
        [DispId(1610809347)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Disconnect();
        
        [DispId(1610809348)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool SendData([In] [MarshalAs(UnmanagedType.BStr)] string Data);
        
        /// <summary>
        /// Data is a ref object marshaled as a VARIANT in both directions. Timeout is 5000 when
        /// omitted.
        /// </summary>
        [DispId(1610809349)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool ReceiveData([In] [MarshalAs(UnmanagedType.Struct)] [Out] ref object Data, [In] int Timeout = 5000);

        /// <summary>
        /// Connected, Error and DataReceived carry no DispId and are reached through
        /// DLAddOn.IDLProtocolMonitor. hConnection arrives as a plain int.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Connected([In] int hConnection, [ComAliasName("DLAddOn.TransportDeviceTypeEnum")] [In] DLAddOn.TransportDeviceTypeEnum TransportDeviceType);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Error([ComAliasName("DLAddOn.TransportErrorEnum")] [In] DLAddOn.TransportErrorEnum TransportError);
        
        /// <summary>
        /// Only a length is passed here and no data buffer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void DataReceived([In] int length);
    }
}
