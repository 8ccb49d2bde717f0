/*
 * A Windows Forms button that carries a BtnFunctionality value, readable and writable through
 * Functionality; the parameterless constructor sets it to None.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace AutoPacktrackCalibration
{
	/// <summary>
	/// Summary description for LabelledButton.
	/// </summary>
	[ComVisible(false)]
	public class LabelledButton : Button
	{
        private BtnFunctionality m_func;

        public BtnFunctionality Functionality
        {
            get { return m_func; }
            set { m_func = value;}
        }

        public LabelledButton() : this(BtnFunctionality.None) { }

        public LabelledButton(BtnFunctionality func)
        {
            m_func = func;
        }

        /// <summary>
        /// None is -1 and Start is 0, and the others follow in order, so Back is 1 and Exit is 8.
        /// </summary>
        public enum BtnFunctionality { None = -1, Start = 0, Back, Next, Save, Stop, Skip, Repeat, Cancel, Exit};
	}
}
