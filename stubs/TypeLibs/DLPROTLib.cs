// Stand-in declarations for the DLPROTLib type library (the device protocol library), which no
// folder of the product holds: only the types and members the product's files use.
namespace DLPROTLib
{
    public interface ITerminalMonitor
    {
        void TerminalData(TermDataTypeEnum TermDataType, ref System.Array Data);
    }

    public enum TermDataTypeEnum
    {
        TermDataText = 0,
    }

    /// <summary>The transport used to reach a device.</summary>
    public enum __MIDL___MIDL_itf_DLProt_0000_0001
    {
        DLPROT_SERIAL_TRANSPORT_TYPE = 0,
        DLPROT_TCP_TRANSPORT_TYPE_CLIENT = 1,
    }
}
