// Stand-in declarations for the ConfigManager type library (Genius's configuration server),
// which no folder of the product holds: only the types and members the product's files use.
namespace ConfigManager
{
    using System.Runtime.InteropServices;

    /// <summary>The login levels of the configuration server.</summary>
    public enum __MIDL___MIDL_itf_ConfigManager_0239_0001
    {
        llUser = 0,
        llInstaller = 1,
        llService = 2,
    }

    /// <summary>The login levels of the configuration server, as its LoginLevel property types them.</summary>
    public enum LoginLevelEnum
    {
        llUser = 0,
        llInstaller = 1,
        llService = 2,
    }

    public enum TransportDeviceTypeEnum
    {
        tdtUnknown = 0,
    }

    /// <summary>Same values as DLAddOn.TransportErrorEnum.</summary>
    public enum TransportErrorEnum
    {
        teDisconnected = 0,
        teTimeout = 1,
        teUnreachable = 2,
    }

    /// <summary>Called back by a protocol connection opened through IDLProtocol.Connect.</summary>
    public interface IDLProtocolMonitor
    {
        void Connected(int hConnection, TransportDeviceTypeEnum TransportDeviceType);
        void Error(TransportErrorEnum TransportError);
        void DataReceived(int length);
    }

    /// <summary>The configuration server's link to a device's service access point (SAP).</summary>
    public interface IDLProtocol
    {
        void Connect(int DeviceIndex, int SAP, IDLProtocolMonitor Monitor);
        void Send(int hConnection, ref System.Array Data);
        System.Array Receive(int hConnection);
        void Close(int hConnection);
    }

    public interface IMIB
    {
        void Synchronize(bool Flag);
    }

    public interface IDevice
    {
        IMIB get_MIBs(int Index);
    }

    public interface IConfiguration
    {
        IDevice get_Devices(short ClusterIndex, short DeviceIndex);
    }

    public interface IConfigServer
    {
        short LanguageID { get; }
        LoginLevelEnum LoginLevel { get; set; }
        IDLProtocol DLProtocol { get; }
        IConfiguration CurrentConfiguration { get; }
    }

    /// <summary>The configuration server object (ConfigServer.CConfigManagerClass hands it out).</summary>
    public interface ConfigServer : IConfigServer
    {
    }

    public interface IConfigManager
    {
        ConfigServer GetSingleInstance([Optional] object Reserved1, [Optional] object Reserved2);
        void ReleaseInstance(ref ConfigServer Instance);
    }
}
