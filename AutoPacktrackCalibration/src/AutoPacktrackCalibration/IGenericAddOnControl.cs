/*
 * Callbacks an add-on control offers: a LabelledButton click, the processing form closing, and
 * tracing of a context and details to the host.
 */
using System.Runtime.InteropServices;

namespace AutoPacktrackCalibration
{
	/// <summary>
	/// Summary description for IGenericAddOnControl.
	/// </summary>
    [ComVisible(false)]
	public interface IGenericAddOnControl
	{
        void ProcessingFormButtonClicked (LabelledButton senderBtn);
        void ProcessingFormClosing();
        void TraceToHost(string Context, string Details);
	}
}
