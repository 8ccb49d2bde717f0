using System.Runtime.InteropServices;

namespace NVSSetup
{
    // In this file you will find the description of the functions which the
    // CalmeVia system calls in order to exchange information with your addon.

    [ComVisible(false)]
    public interface IGenericAddOnControl
    {
		void ProcessingFormButtonClicked(LabelledButton senderBtn);
		void ProcessingFormClosing();
		/// <summary>
		/// Context and Details arrive as separate strings; no format is fixed for either.
		/// </summary>
		void TraceToHost(string Context, string Details);
	}
}
