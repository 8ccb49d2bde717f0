// Stand-in declarations for the DLAPPSUPPORTLib type library (diagnostics support), which no
// folder of the product holds: only the types and members the product's files use.
namespace DLAPPSUPPORTLib
{
    public interface IDLDiagsMonitor
    {
        void Connected();
        void Error(DiagsErrorEnum DiagsError);
        void ResponseReceived(string Response);
        void MessageReceived(string Message);
    }

    public enum DiagsErrorEnum
    {
        deNoError = 0,
    }
}
