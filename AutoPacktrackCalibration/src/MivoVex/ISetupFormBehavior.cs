namespace MivoVex
{
	/// <summary>
	/// Summary description for ISetupFormBehavior.
	/// </summary>

	public interface ISetupFormBehavior
	{
		/// <summary>
		/// Lets the host control the z-order of the setup form.
		/// </summary>
		void BringToFront();
		void SendToBack();
	}
}
