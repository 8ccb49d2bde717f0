// Stand-in declarations for the DLAddOn type library (the Genius add-on contract), which no
// folder of the product holds: only the types and members the product's files use.
namespace DLAddOn
{
    using System.Runtime.InteropServices;

    /// <summary>The add-on object handed back by an add-on creation request.</summary>
    public interface AddOn : IAddOn
    {
    }

    /// <summary>What the host calls on every add-on it creates by ProgId.</summary>
    public interface IAddOn
    {
        string Argument { get; set; }
        short CurrentClusterIndex { get; set; }
        short CurrentDeviceIndex { get; set; }
        void Register(AddOnMonitor cb);
        void Unregister();
    }

    /// <summary>What the host calls on an add-on that shows itself in the host's window.</summary>
    public interface IAddOnGUI
    {
        bool Modal { get; set; }
        void Activate();
        void GetMinSize(ref float MinWidth, ref float MinHeight);
        bool RequestUnload();
    }

    /// <summary>The protocol object an add-on may be handed by its host.</summary>
    public interface IDLProtocol
    {
    }

    /// <summary>The host's monitor object handed to Register.</summary>
    public interface AddOnMonitor : IAddOnMonitor
    {
    }

    /// <summary>What an add-on calls on its host.</summary>
    public interface IAddOnMonitor
    {
        bool AddOnCreateRequest(string ProgID, short ClusterIndex, short DeviceIndex, string Argument, short Modal, ref AddOn AddOn);
        void CheckEditCommands(bool EditActive, bool HasSelection);
        void ContainerEnableChange(bool Enabled);
        void FormUnload();
        void HighlightActiveDevice(bool HighlightOn);
        void MenuChange(short Index);
        void NotifyDeviceStatusChange(short ClusterIndex, short DeviceIndex, [Optional, DefaultParameterValue((short)(-1))] short Status);
        void OutputLog(string Operation, string Result);
        void StatusTextChange(string StatusText);
        void TitlebarChange(string Caption);
        void ToolbarButtonChange(short Index);
        void VisibilityChange(bool Visible);
        void CommStatusChange(CommStatusEnum Status);
        void ConnectionStatusChange(ConnectionStatusEnum Status);
        void DevicePanelChange(string PanelText);
        void WriteSessionLog(string Text);
    }

    /// <summary>Called back by a protocol connection.</summary>
    public interface IDLProtocolMonitor
    {
        void Connected(int hConnection, TransportDeviceTypeEnum TransportDeviceType);
        void Error(TransportErrorEnum TransportError);
        void DataReceived(int length);
    }

    public enum CommStatusEnum
    {
        csIdle = 0,
        csBusy = 1,
    }

    public enum ConnectionStatusEnum
    {
        csDisconnected = 0,
        csConnected = 1,
    }

    public enum TransportDeviceTypeEnum
    {
        tdtUnknown = 0,
    }

    public enum TransportErrorEnum
    {
        teDisconnected = 0,
        teTimeout = 1,
        teUnreachable = 2,
    }
}
