/*
 * Provides Win32 message constants and MDIChildWndClass, a base form for MDI child windows that
 * hide on WM_CLOSE. Each child saves its size, position, colour and visibility in a Settings store
 * under keys prefixed by its instance name, such as "Statistics.Width". When hidden, a child
 * records its position and restores it on the next show, and LoadConfig writes the stored position
 * into the same pair of fields. Closing also unchecks the window's menu item and toolbar button
 * and tells the parent to update its observers. Subclasses extend LoadConfig and StoreConfig and
 * combine their results with the base's.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Genius;

namespace SELLANEX
{
	/// <summary>
	/// Message numbers from the Win32 API; WndProc below matches WM_CLOSE, WM_SHOWWINDOW and
	/// SW_HIDE.
	/// </summary>
	public class WindowsMessages
	{
		public const int WM_SHOWWINDOW = 0x00000018;
		public const int WM_CLOSE = 0x0010;

		public class ShowWindowMessage
		{
			public const int SW_HIDE = 0;
			public const int SW_SHOWNORMAL = 1;
			public const int SW_NORMAL = 1;
			public const int SW_SHOWMINIMIZED = 2;
			public const int SW_SHOWMAXIMIZED = 3;
			public const int SW_MAXIMIZE = 3;
			public const int SW_SHOWNOACTIVATE = 4;
			public const int SW_SHOW = 5;
			public const int SW_MINIMIZE = 6;
			public const int SW_SHOWMINNOACTIVE = 7;
			public const int SW_SHOWNA = 8;
			public const int SW_RESTORE = 9;
			public const int SW_SHOWDEFAULT = 10;
			public const int SW_FORCEMINIMIZE = 11;
			public const int SW_MAX = 11;
		}
	}

	public class MDIChildWndClass : System.Windows.Forms.Form, IConfigurable
	{
		private System.ComponentModel.Container components = null;
		//
		// Data members
		protected string m_InstName;        // Instance name
		/// <summary>
		/// Position saved on hide and reapplied on show; LoadConfig also sets these so the stored
		/// position takes effect at the next show.
		/// </summary>
		private int m_iTop, m_iLeft;         // FrameWindow position
		private MenuItem m_myMenuItem;
		private ToolBarButton m_myToolbarBtn;
		//
		// Constructor
		public MDIChildWndClass()
		{
			InitializeComponent();
		}
		/// <summary>
		/// The parent must be a SELLANEXMain, since WndProc casts MdiParent to it when the window
		/// is closed.
		/// </summary>
		public MDIChildWndClass(Form fParent, Settings setts, string InstanceName):this()
		{
			m_InstName = InstanceName;
			m_iTop = m_iLeft = 0;

			m_myMenuItem = null;
			m_myToolbarBtn = null;

			MdiParent = fParent;
		}
		//
		// Properties
		public MenuItem MenuEntry { set { m_myMenuItem = value; } }
		/// <summary>
		/// Menu item and toolbar button are optional; when set, WndProc unchecks them on close.
		/// </summary>
		public ToolBarButton ToolbarBtn { set { m_myToolbarBtn = value; } }
		//
		// WndProc for receiving the close message from the windows system
		protected override void WndProc(ref Message m)
		{
			switch (m.Msg)
			{
				// The message still reaches base.WndProc after hiding, so a subclass that wants
				// the window kept must cancel Closing, as Statistics does.
				case WindowsMessages.WM_CLOSE:
					// Closing only hides the child window
					this.Hide();
					// Uncheck menu and button
					if (m_myMenuItem != null) m_myMenuItem.Checked = false;
					if (m_myToolbarBtn != null) m_myToolbarBtn.Pushed = false;

					// Update observers
					((SELLANEXMain) MdiParent).UpdateObservers();
					break;
                case WindowsMessages.WM_SHOWWINDOW:
                    // For WM_SHOWWINDOW the WParam is zero when the window is being hidden, which
                    // equals SW_HIDE; any other value means it is being shown.
                    if (m.WParam.ToInt32() == WindowsMessages.ShowWindowMessage.SW_HIDE)
                    {
                        m_iLeft = this.Left;
                        m_iTop = this.Top;
                    }
                    else
                    {
                        // Reapplies the position saved at hide time or loaded by LoadConfig.
                        this.Left = m_iLeft;
                        this.Top = m_iTop;
                    }
                    break;
			}	// switch msg
		
			base.WndProc(ref m);
		}
		//
		// Public virtual methods
		public virtual bool LoadConfig(Settings s)
		{
			bool IsConfiguredFile = true;
			Setting s1;

			// Settings.Item throws ArgumentOutOfRangeException for an unknown key; each catch
			// stores a default, reads it back and marks the result false, so a fresh store ends up
			// holding every key.
			try { s1 = s.Item(m_InstName+".Width"); }
			catch (System.ArgumentOutOfRangeException)
			{
				this.Width = 400;
				s.Add(m_InstName+".Width", this.Width);
				s1 = s.Item(m_InstName+".Width");
				IsConfiguredFile = false;
			}
			this.Width = s1.iValue;

			try { s1 = s.Item(m_InstName+".Height"); }
			catch (System.ArgumentOutOfRangeException)
			{
				this.Height = 350;
				s.Add(m_InstName+".Height", this.Height);
				s1 = s.Item(m_InstName+".Height");
				IsConfiguredFile = false;
			}
			this.Height = s1.iValue;

			try { s1 = s.Item(m_InstName+".Left"); }
			catch (System.ArgumentOutOfRangeException)
			{
				// The stored default is the centred position.
				CenterToScreen();
				s.Add(m_InstName+".Left", Left);
				s1 = s.Item(m_InstName+".Left");
				IsConfiguredFile = false;
			}
			// Left and Top are only kept in fields here and applied by the WM_SHOWWINDOW handler.
			m_iLeft = s1.iValue; 

			try { s1 = s.Item(m_InstName+".Top"); }
			catch (System.ArgumentOutOfRangeException)
			{
				CenterToScreen();
				s.Add(m_InstName+".Top", Top);
				s1 = s.Item(m_InstName+".Top");
				IsConfiguredFile = false;
			}
			m_iTop = s1.iValue;

			try { s1 = s.Item(m_InstName+".BackCol"); }
			catch (System.ArgumentOutOfRangeException)
			{
				// The fixed default colour is used only when BackColor is still
				// SystemColors.Control; a subclass can set another colour first to make it the
				// default, as Statistics does with White.
				if (BackColor == SystemColors.Control)
					BackColor = ARGBColor.FromString("#FF000080");
				s.Add(m_InstName+".BackCol", ARGBColor.ToString(BackColor));
				s1 = s.Item(m_InstName+".BackCol");
				IsConfiguredFile = false;
			}
			BackColor = ARGBColor.FromString(s1.Value);

			try { s1 = s.Item(m_InstName+".Visible"); }
			catch (System.ArgumentOutOfRangeException)
			{
				Visible = false;
				s.Add(m_InstName+".Visible", Visible);
				s1 = s.Item(m_InstName+".Visible");
				IsConfiguredFile = false;
			}
			// Show is called only when the stored flag is true; the default of false leaves the
			// window hidden.
			if (s1.bValue)
				base.Show();

			return IsConfiguredFile;
		}

		public virtual bool StoreConfig(Settings s)
		{
			// Writes the current values, adding any key that Update rejects; returns false if any
			// key had to be added.
			bool IsConfiguredFile = true;

			try { s.Update(m_InstName+".Width", Width); }
			catch (System.ArgumentOutOfRangeException)
			{
				s.Add(m_InstName+".Width", Width);
				IsConfiguredFile = false;
			}

			try { s.Update(m_InstName+".Height", Height); }
			catch (System.ArgumentOutOfRangeException)
			{
				s.Add(m_InstName+".Height", Height);
				IsConfiguredFile = false;
			}

			try { s.Update(m_InstName+".Left", Left); }
			catch (System.ArgumentOutOfRangeException)
			{
				s.Add(m_InstName+".Left", Left);
				IsConfiguredFile = false;
			}

			try { s.Update(m_InstName+".Top", Top); }
			catch (System.ArgumentOutOfRangeException)
			{
				s.Add(m_InstName+".Top", Top);
				IsConfiguredFile = false;
			}

			try { s.Update(m_InstName+".BackCol", ARGBColor.ToString(BackColor)); }
			catch (System.ArgumentOutOfRangeException)
			{
				s.Add(m_InstName+".BackCol", ARGBColor.ToString(BackColor));
				IsConfiguredFile = false;
			}

			try { s.Update(m_InstName+".Visible", Visible); }
			catch (System.ArgumentOutOfRangeException)
			{
				s.Add(m_InstName+".Visible", Visible);
				IsConfiguredFile = false;
			}

			return IsConfiguredFile;
		}
		//////////////////////////////////////////////////////////////////////////
		//
		///////////////////////////////////////////////////////////////////////////
		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.Size = new System.Drawing.Size(300,300);

			this.Text = "MDIChildWndClass";
		}
		#endregion
	}
}
