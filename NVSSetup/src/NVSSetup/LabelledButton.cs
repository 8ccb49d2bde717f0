/*
 * A WinForms Button extended with a settable BtnFunctionality tag, None unless given to the
 * constructor; ProcessingForm's shared click handler passes the pressed button on to its owner.
 */
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace NVSSetup
{
	[ComVisible(false)]
	public class LabelledButton:Button
	{
		public enum BtnFunctionality
		{
			None = -1,
			Back = 0,
			Next = 1,
			Save = 2,
			Stop = 3,
			Skip = 4,
			Repeat = 5,
			Cancel = 6,
			Exit = 7
		}

		private BtnFunctionality m_func;

		public BtnFunctionality Functionality
		{
			get{ return m_func; }
			set{ m_func = value; }
		}

		public LabelledButton() : this(BtnFunctionality.None) {}

		public LabelledButton(BtnFunctionality func)
		{
			m_func = func;
		}
	}
}
