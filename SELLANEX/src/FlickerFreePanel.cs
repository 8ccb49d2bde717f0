using System.Windows.Forms;

namespace SELLANEX
{
	/// <summary>
	/// Summary description for FlickerFreePanel.
	/// </summary>
	public class FlickerFreePanel : Panel
	{
		/// <summary>
		/// An empty override skips the background erase, and the Paint handler must cover the whole
		/// panel instead.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pevent) {
			//need to implement this method to remove the
			//background paint for the panel....hence getting rid
			//of flickering on resize.
		}
	}
}
