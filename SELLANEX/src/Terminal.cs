/*
 * Shows an MDI child window with a scrolling, colored text log in a read-only RichTextBox. Trace
 * appends one line in a given color, trims the oldest lines once the count reaches iMaxLines, and
 * keeps the view scrolled to the bottom. BackColor and DeafultTextColor pass straight through to
 * the box. The config overrides copy the box color to and from the form's own BackColor around the
 * base calls.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace SELLANEX
{
	/// <summary>
	/// Summary description for Terminal.
	/// </summary>
	public class Terminal : MDIChildWndClass
	{
		#region Const
		private const int	WM_VSCROLL  = 277; // Vertical scroll
		private const int	SB_BOTTOM = 7; // Scroll to bottom 
		/// <summary>
		/// This is the RTF paragraph-end marker; Trace counts its occurrences to cut whole lines
		/// out of the Rtf text.
		/// </summary>
		public  const string pattern  = "\\par\r\n";
		private const int MAX_LINES = 500;
		#endregion
		#region Members
		private System.Windows.Forms.RichTextBox m_richTextBox;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public int iMaxLines;			
		protected int iCurrLine;
		#endregion
		#region properties
		public Color BackColor
		{
			get
			{
				return m_richTextBox.BackColor;
			}
			set
			{
				m_richTextBox.BackColor=value;
			}
		}
		public Color DeafultTextColor
		{
			get
			{
				return m_richTextBox.ForeColor;
			}
			set
			{
				m_richTextBox.ForeColor=value;
			}
		}
		#endregion
		#region consutruction
		public Terminal()
		{
			InitializeComponent();
		}
		public Terminal(Form fParent, Settings setts, string InstanceName)
			: base(fParent, setts, InstanceName)
		{
			InitializeComponent();
			m_richTextBox.Font=new Font("Lucida Console", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(0)));
			iMaxLines=MAX_LINES;
			m_richTextBox.AppendText("\n");
		}
		#endregion

		#region processing
		public void Trace(string s,Color col)
		{
			int count=m_richTextBox.Lines.Length;
			if(count >= iMaxLines)
			{
				int k,start,end,removeCount;
				start=0;
				// With 500 lines, removeCount is 62. Start is the first marker, and end moves to
				// the second marker and then 62 more. The text from the first marker up to the
				// 64th is cut, which removes 63 line ends and leaves the RTF before the first
				// marker intact.
				removeCount=count>>3;		// count/8
				string str=m_richTextBox.Rtf;
				start=str.IndexOf(pattern);
				end=str.IndexOf(pattern,start + pattern.Length);
				for(k=0;k<removeCount;k++)
				{
					end=str.IndexOf(pattern,end + pattern.Length);
				}
				m_richTextBox.Rtf=str.Remove(start,end-start);
			}
			// Collapsing the selection at the end makes SelectionColor apply only to the text
			// appended next.
			m_richTextBox.Select(m_richTextBox.TextLength,0);
			m_richTextBox.SelectionColor=col;
			m_richTextBox.AppendText(s+"\n");
			// PostMessage queues the scroll-to-bottom instead of waiting for it to finish.
			User32DLLImports.PostMessage(m_richTextBox.Handle,WM_VSCROLL,SB_BOTTOM,0);
			this.iCurrLine++;
		}
		void OnKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyData == System.Windows.Forms.Keys.Cancel)
				this.m_richTextBox.Clear();
		}
		private void Trace(string s)
		{
			this.Trace(s, m_richTextBox.ForeColor);
		}
		public void Clear()
		{
			m_richTextBox.ResetText();
		}
		#endregion
		#region Destruction
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion
		#region designer generated code
		private void InitializeComponent()
		{
			this.m_richTextBox = new System.Windows.Forms.RichTextBox();
			this.SuspendLayout();
            // 
			// m_richTextBox
			//
			this.m_richTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.m_richTextBox.CausesValidation = false;
			this.m_richTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_richTextBox.Location = new System.Drawing.Point(0, 0);
			this.m_richTextBox.Name = "m_richTextBox";
			this.m_richTextBox.ReadOnly = true;
			this.m_richTextBox.Size = new System.Drawing.Size(482, 309);
			this.m_richTextBox.TabIndex = 1;
			this.m_richTextBox.Text = "";
			this.m_richTextBox.WordWrap = false;
			this.m_richTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(OnKeyDown); 
			// 
			// Terminal
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(7, 11);
			this.ClientSize = new System.Drawing.Size(482, 309);
			this.Controls.Add(this.m_richTextBox);
			this.Font = new System.Drawing.Font("Lucida Console", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "Terminal";
			this.ShowInTaskbar = false;
			this.Text = "Terminal";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Terminal_Closing);
			this.ResumeLayout(false);

		}
		#endregion

		#region Load and Store Settings
		public override bool LoadConfig(Settings s)
		{
			bool bReturn=true;
			bReturn=base.LoadConfig(s);
			// The cast reaches the form's own Control.BackColor, because this class's BackColor
			// property is bound to the text box instead.
			this.m_richTextBox.BackColor=((Control)this).BackColor;
			return bReturn;
		}
		public override bool StoreConfig(Settings s)
		{
			bool bReturn=true;
			((Control)this).BackColor=m_richTextBox.BackColor;
			if(bReturn)
				bReturn=base.StoreConfig(s);
			else
				base.StoreConfig(s);

			return bReturn;
		}
		#endregion

		#region event handler
		private void Terminal_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			SELLANEXMain m_parent = (SELLANEXMain)MdiParent;
			if (this == m_parent.m_ChildPkgResults)
				m_parent.menuWindowsDecodeResult.Checked = m_parent.btnDecodeResults.Pushed = false;
			// The close is always cancelled, so the window outlives every close request. The
			// parent's menu check and button are cleared only when this is its results terminal.
			e.Cancel = true;
		}
		#endregion
	}
	#region User32DLLImports Class
	internal class User32DLLImports
	{
	[DllImport("user32.dll")]
			public static extern int SendMessage(IntPtr hwnd, int iMsg, int iParam, int lParam) ;
	[DllImport("user32.dll")]
			public static extern int PostMessage(IntPtr hwnd, int iMsg, int iParam, int lParam) ;
	[DllImport("user32.dll")]
			public static extern int ScrollWindow ( IntPtr hWnd , int XAmount , int YAmount , IntPtr pRect , IntPtr pClipRect ) ;
    }
	#endregion
}
