using System.Drawing;
using System.Windows.Forms;

namespace SELLANEX
{
	/// <summary>
	/// Auto-scrolling panel that tells which of its scroll positions the user changed.
	/// </summary>
	public class ScrollablePanel : Panel
	{
		public event ScrollEventHandler HorzScrollValueChanged;
		public event ScrollEventHandler VertScrollValueChanged;

		private Point m_LastPosition;

		/// <summary>
		/// The position read after the scroll is compared with the last one, so each event is
		/// raised only for the direction that really moved.
		/// </summary>
		protected override void OnScroll(ScrollEventArgs se)
		{
			base.OnScroll(se);

			Point p = AutoScrollPosition;
			if (p.X != m_LastPosition.X && HorzScrollValueChanged != null)
				HorzScrollValueChanged(this, se);
			if (p.Y != m_LastPosition.Y && VertScrollValueChanged != null)
				VertScrollValueChanged(this, se);
			m_LastPosition = p;
		}

		/// <summary>
		/// Scrolls to the given offsets (positive values), without raising the events.
		/// </summary>
		public void ScrollToNewPosition(Point p)
		{
			AutoScrollPosition = p;
			m_LastPosition = AutoScrollPosition;
		}
	}
}
