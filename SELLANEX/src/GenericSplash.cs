/*
 * Shows a borderless popup that displays a message over an embedded bitmap and fades in and out.
 * Splash and Show raise Showing and start a timer, and Hide raises Hiding and starts it too. Each
 * raised status passes through EventCallback into m_Status. TimerTick reads that status to step
 * Opacity, raise Shown or Hidden when the fade ends, and then stop the timer. The four events
 * therefore drive the state, and the constructor's subscriptions are what keep them raisable.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace SELLANEX
{
	/// <summary>
	/// GenericSplash In application message popup
	/// </summary>
	public class GenericSplash : System.Windows.Forms.Form
	{
		#region Private Members
		/// <summary>
		/// These backing delegates are invoked directly without a null check, so each one needs at
		/// least one subscriber when it is raised.
		/// </summary>
		private SplashingEvent m_onShowing;
		private SplashingEvent m_onShown;
		private SplashingEvent m_onHiding;
		private SplashingEvent m_onHidden;

		private System.Windows.Forms.Timer m_timer;
		private System.Windows.Forms.Button m_OkBtn;
		private System.Windows.Forms.TextBox m_textBox;
		private Bitmap m_SplashBmp;
		private const int BORDER=4;
		private SplashingStatus m_Status;
		private System.ComponentModel.IContainer components;
		#endregion

		#region Public Event
		public event SplashingEvent OnShowing
		{
			[MethodImpl(MethodImplOptions.Synchronized)] add{m_onShowing+=value;}
			[MethodImpl(MethodImplOptions.Synchronized)] remove{m_onShowing-=value;}
		}

		public event SplashingEvent OnShown
		{
			[MethodImpl(MethodImplOptions.Synchronized)] add{m_onShown+=value;}
			[MethodImpl(MethodImplOptions.Synchronized)] remove{m_onShown-=value;}
		}

		public event SplashingEvent OnHiding
		{
			[MethodImpl(MethodImplOptions.Synchronized)] add{m_onHiding+=value;}
			[MethodImpl(MethodImplOptions.Synchronized)] remove{m_onHiding-=value;}
		}

		public event SplashingEvent OnHidden
		{
			[MethodImpl(MethodImplOptions.Synchronized)] add{m_onHidden+=value;}
			[MethodImpl(MethodImplOptions.Synchronized)] remove{m_onHidden-=value;}
		}
		#endregion

		#region Public Property
		public string Message
		{
			get{ return m_textBox.Text; }
			set{ m_textBox.Text=value; }
		}
		#endregion

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
				m_SplashBmp.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Private Functions
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
            m_timer = new System.Windows.Forms.Timer(components);
			m_OkBtn = new System.Windows.Forms.Button();
			m_textBox = new System.Windows.Forms.TextBox();
			SuspendLayout();
			// 
			// m_timer
			// 
			m_timer.Tick+=new EventHandler(TimerTick);
			// 
			// OkBtn
			// 
			m_OkBtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((System.Byte)(0)));
			m_OkBtn.Location = new System.Drawing.Point(0, 0);
			m_OkBtn.Name = "m_OkBtn";
			m_OkBtn.TabIndex = 0;
			m_OkBtn.Text = "&OK";
			m_OkBtn.Click+=new EventHandler(OkBtn_Click);
			// 
			// textBox
			// 
			m_textBox.BorderStyle = BorderStyle.None;
			m_textBox.CausesValidation=false;
			m_textBox.Cursor=Cursors.Arrow;
			m_textBox.Font=new Font("Verdana", 10.0f);
			m_textBox.Location = new System.Drawing.Point(48,48);
			m_textBox.Multiline = true;
			m_textBox.Name = "m_textBox";
			m_textBox.ReadOnly = true;
			m_textBox.Size = new System.Drawing.Size(184, 104);
			m_textBox.TabIndex=0;
			m_textBox.TabStop=false;
			m_textBox.Text = "";
			m_textBox.TextAlign = HorizontalAlignment.Center;
			// 
			// GenericSplash
			// 
			AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			ClientSize = new System.Drawing.Size(320, 264);
			Controls.Add(m_OkBtn);
			Controls.Add(m_textBox);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "GenericSplash";
			ShowInTaskbar = false;
			StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			Text = "About";
			Load += new EventHandler(GenericSplash_Load);
			Paint += new PaintEventHandler(GenericSplash_Paint);
			ResumeLayout(false);
		}
		#endregion

		#region GenericSplash
		int m_TimerInterval = 25;
		double m_dblIncrement = 0.5;

		public GenericSplash(String strMsg)
			: this()
		{
			m_textBox.Text = strMsg;
		}
		public GenericSplash()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // Loads the bitmap from an embedded resource scoped to this type's namespace, then
            // sizes the client area to match it.
            m_SplashBmp = new Bitmap(GetType(),"Resources.splashBMP.bmp");
            BackgroundImage=m_SplashBmp;
			ClientSize=m_SplashBmp.Size;

			// The text box takes the color of the bitmap's top-left pixel so it blends into the
			// background, and the OK button uses the inverse of the text colors.
			m_textBox.BackColor=m_SplashBmp.GetPixel(0,0);
			m_textBox.ForeColor=System.Drawing.Color.White;
			m_OkBtn.BackColor=m_textBox.ForeColor;
			m_OkBtn.ForeColor=m_textBox.BackColor;

			OnHiding+=new SplashingEvent(EventCallback);
			OnHidden+=new SplashingEvent(EventCallback);
			OnShowing+=new SplashingEvent(EventCallback);
			OnShown+=new SplashingEvent(EventCallback);
			m_Status=SplashingStatus.Hidden;
			Opacity=0;
			m_timer.Interval=m_TimerInterval;
		}

		#endregion

		#region Splash
		public void Splash()
		{
			// Splash shows the form without the OK button and Show shows it with the button; both
			// fade in the same way.
			m_OkBtn.Visible=false;
			m_onShowing(SplashingStatus.Showing);
			m_timer.Enabled=true;
			base.Show();
		}

		public new void Show()
		{
			m_OkBtn.Visible=true;
			m_onShowing(SplashingStatus.Showing);
			m_timer.Enabled=true;
			base.Show();
		}
		#endregion

		#region Hide
		public new void Hide()
		{
			// Only raises Hiding and restarts the timer; TimerTick hides the form once the
			// fade-out has finished.
			m_onHiding(SplashingStatus.Hiding);
			m_timer.Enabled=true;
		}
		#endregion

		#region EventCallback
		private bool EventCallback(SplashingStatus evt)
		{
			m_Status=evt;
			return true;
		}
		#endregion

		#region event Handler
		private void OkBtn_Click(object sender, EventArgs e)
		{
			Hide();
		}
		private void TimerTick(object sender, EventArgs e)
		{
			// With a step of 0.5, showing goes 0, 0.5, 1.0 over two ticks, the third tick raises
			// Shown, and the fourth stops the timer. Hiding mirrors this: 1.0, 0.5, 0, then Hidden
			// is raised, and the next tick stops the timer and calls base.Hide.
			switch(m_Status)
			{
				case SplashingStatus.Hidden:
				{
					m_timer.Enabled=false;
					base.Hide();
					break;
				}
				case SplashingStatus.Showing:
				{
					if(Opacity<1)
					    Opacity+=m_dblIncrement;
					else
						m_onShown(SplashingStatus.Shown);
					break;
				}
				case SplashingStatus.Shown:
				{
					m_timer.Enabled=false;
					break;
				}
				case SplashingStatus.Hiding:
				{
					if(Opacity>0)
						Opacity-=m_dblIncrement;
					else 
						m_onHidden(SplashingStatus.Hidden);
					break;
				}
			}
		}
		#endregion

		#region Paint
		private void GenericSplash_Paint(object sender, PaintEventArgs e)
		{
			// The text box is moved on every paint. When the client area equals the bitmap size,
			// iWidth works out to -BORDER and falls back to BORDER. The box then lands at X 6 and
			// Y 154, and it is BORDER narrower than the bitmap on each side.
			int iDeltaX=150;
			int iDeltaY=150;
			int iWidth=0;
			Point pDisp;
			Rectangle rClient=ClientRectangle;
			iWidth=rClient.Width-m_SplashBmp.Width-BORDER;
			if(iWidth<=0)
				iWidth=BORDER;
			pDisp=new Point(BORDER+iWidth/2,BORDER+iDeltaX);
			m_textBox.Location=pDisp;
			m_textBox.Width=m_SplashBmp.Width-2*BORDER;
			m_textBox.Height=ClientRectangle.Height-iDeltaY-BORDER-1;
		}
		#endregion

		private void GenericSplash_Load(object sender, EventArgs e)
		{
			Point OkPnt;
			// Centres the OK button horizontally, 10 pixels above the bottom edge; this runs on
			// Load, after the constructor has sized the form.
			OkPnt=new Point((Width-m_OkBtn.Width)/2,Height-m_OkBtn.Height-10);
			m_OkBtn.Location=OkPnt;
		}
	}
}
