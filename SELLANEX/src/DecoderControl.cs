/*
 * A status strip user control that shows one decoder's name, two load percentages and three LED
 * images. Callers push values in through properties. Each setter stores the value and updates its
 * child controls at once, so there is no separate refresh step. LED properties take their images
 * from m_imageList by enum value. Load properties drive a progress bar, a read-only text box and
 * an error icon. Overload properties colour a panel that frames each bar.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

namespace SELLANEX
{
	/// <summary>
	/// Each value is cast to int and used as an index into m_imageList, so the images in that list
	/// must follow this order, from 0 for Normal up to 3 for Undefined.
	/// </summary>
	public enum LedStates
	{
		Normal = 0,
		Warning = 1,
		Critical = 2,
		Undefined = 3
	};

	public class DecoderControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ImageList m_imageList;
		private System.Windows.Forms.ErrorProvider m_errorProvider;
		private System.Windows.Forms.ToolTip m_cameraToolTip;
		private System.Windows.Forms.ToolTip m_decoderToolTip;
		private System.Windows.Forms.Label m_labelSlaveName;
		private System.Windows.Forms.Label m_labelPercent;
		private System.Windows.Forms.PictureBox m_DecoderLed;
		/// <summary>
		/// These hold the raw values as last set, even outside 0-100; the display clamps them, but
		/// the getters return them unchanged.
		/// </summary>
		private int m_iDecProcessingLoad = 0;
		private int m_iTotProcessingLoad = 0;
		private LedStates m_CameraLedStatus;
		private LedStates m_DecoderLedStatus;
		private LedStates m_IlluminatorLedStatus;
		private System.Windows.Forms.PictureBox m_CameraLed;
		private System.Windows.Forms.PictureBox m_IlluminatorLed;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ProgressBar m_DecProgressBar;
		private System.Windows.Forms.Panel m_DecProgressPanel;
		private System.Windows.Forms.TextBox m_DecLoadText;
		private System.Windows.Forms.TextBox m_TotLoadText;
		private System.Windows.Forms.ProgressBar m_TotProgressBar;
		private System.Windows.Forms.Panel m_TotProgressPanel;
		private int m_iDecOverload = 0;
		private int m_iTotOverload = 0;
		private System.Windows.Forms.ToolTip m_labelSlaveNameToolTip;

		/// <summary>
		/// Only the disabled case is handled. The images change but the stored status fields do
		/// not, so the status getters still return the earlier states, and re-enabling shows
		/// nothing new until the properties are set again. The illuminator LED and the total-load
		/// frame are left as they are.
		/// </summary>
		private void DecoderControl_EnabledChanged(object sender, System.EventArgs e)
		{
			if(this.Enabled == false)
			{
				m_DecProgressPanel.BackColor = SystemColors.Control;
				m_DecoderLed.Image = m_imageList.Images[(int)LedStates.Undefined];
				m_CameraLed.Image =  m_imageList.Images[(int)LedStates.Undefined];
			}
		}

		[
		Category("operation"),
		Description("Sets/Gets the decoding load in percent value (can be grater than 100)"),
		Browsable(true),
		]
		public int DecProcessingLoad
		{
			set
			{
				m_iDecProcessingLoad = value;
				// The bar keeps the default 0-100 range, and ProgressBar.Value throws outside it,
				// so the value is clamped. For example, 150 gives a full bar, an error icon and
				// the text "150 ", while -5 gives an empty bar and "0 " but the getter still
				// returns -5. An empty error string removes the icon.
				if(value > 100) {
					m_errorProvider.SetError(m_DecLoadText, "Overload Condition Present");
					m_DecProgressBar.Value = 100;
				}
				else{
					m_errorProvider.SetError(m_DecLoadText, "");
					m_DecProgressBar.Value = (value>=0) ? value : 0;
				}
				m_DecLoadText.Text = string.Format("{0} ", (value>=0) ? value : 0);
			}
			get
			{
				return m_iDecProcessingLoad;
			}
		}

		[
		Category("operation"),
		Description("Sets/Gets the decoding overload factor"),
		Browsable(true),
		]
		public int DecOverload
		{
			set
			{
				m_iDecOverload = value;
				// 0 is green, 1 yellow, 2 red and anything else gray. The panel is 4 pixels larger
				// than the bar on each side, so its colour shows as a frame around the bar.
				switch(m_iDecOverload)
				{
					case 0:
						m_DecProgressPanel.BackColor = Color.Green;
					break;
					case 1:
						m_DecProgressPanel.BackColor = Color.Yellow;
					break;
					case 2:
						m_DecProgressPanel.BackColor = Color.Red;
					break;
					default:
						m_DecProgressPanel.BackColor = Color.Gray;
					break;
				}
			}
			get
			{
				return m_iDecOverload;
			}
		}

		[
		Category("operation"),
		Description("Sets/Gets the total processing load in percent value (can be grater than 100)"),
		Browsable(true),
		]
		public int TotProcessingLoad
		{
			set
			{
				m_iTotProcessingLoad = value;
				// This follows the same clamping and error-icon rules as DecProcessingLoad,
				// applied to the total-load text box and bar.
				if(value > 100) {
					m_errorProvider.SetError(m_TotLoadText, "Overload Condition Present");
					m_TotProgressBar.Value = 100;
				}
				else{
					m_errorProvider.SetError(m_TotLoadText, "");
					m_TotProgressBar.Value = (value>=0) ? value : 0;
				}
				m_TotLoadText.Text = string.Format("{0} ", (value>=0) ? value : 0);
			}
			get
			{
				return m_iTotProcessingLoad;
			}
		}

		[
		Category("operation"),
		Description("Sets/Gets the total overload factor"),
		Browsable(true),
		]
		public int TotOverload
		{
			set
			{
				m_iTotOverload = value;
				switch(m_iTotOverload)
				{
					case 0:
						m_TotProgressPanel.BackColor = Color.Green;
					break;
					case 1:
						m_TotProgressPanel.BackColor = Color.Yellow;
					break;
					case 2:
						m_TotProgressPanel.BackColor = Color.Red;
					break;
					default:
						m_TotProgressPanel.BackColor = Color.Gray;
					break;
				}
			}
			get
			{
				return m_iTotOverload;
			}
		}

		[
		Category("operation"),
		Description("Sets/Gets the Camera  Led Status"),
		Browsable(true),
		]
		public LedStates CameraLedStatus
		{
			get
			{
				return m_CameraLedStatus;
			}
			set
			{
				m_CameraLedStatus = value;
				// The value must be a defined LedStates member, because its number is used
				// directly as the image index.
				m_CameraLed.Image = m_imageList.Images[(int)m_CameraLedStatus];
			}
		}

		[
		Category("operation"),
		Description("Sets/Gets the Camera Serial Led Status"),
		Browsable(true),
		]
		public LedStates DecoderLedStatus
		{
			get
			{
				return m_DecoderLedStatus;
			}
			set
			{
				m_DecoderLedStatus = value;
				m_DecoderLed.Image = m_imageList.Images[(int)m_DecoderLedStatus];
			}
		}

		[
		Category("operation"),
		Description("Sets/Gets the Camera Tooltip Message"),
		Browsable(true),
		]
		public string CameraTooltip
		{
			get
			{
				return m_cameraToolTip.GetToolTip(m_CameraLed);
			}
			set
			{
				m_cameraToolTip.SetToolTip(m_CameraLed, value);
			}
		}

		[
		Category("operation"),
		Description("Sets/Gets the Decoder Tooltip Message"),
		Browsable(true),
		]
		public string DecoderTooltip
		{
			get
			{
				return m_decoderToolTip.GetToolTip(m_DecoderLed);
			}
			set
			{
				m_decoderToolTip.SetToolTip(m_DecoderLed, value);
			}
		}

		[
		Category("operation"),
		Description("Sets/Gets the Illuminator Led Status"),
		Browsable(true),
		]
		public LedStates IlluminatorLedStatus
		{
			get
			{
				return m_IlluminatorLedStatus;
			}
			set
			{
				m_IlluminatorLedStatus = value;
				m_IlluminatorLed.Image = m_imageList.Images[(int)m_IlluminatorLedStatus];
			}
		}

		[
		Category("operation"),
		Description("Sets/Gets the Slave Name"),
		Browsable(true),
		]
		public string SlaveName
		{
			get
			{
				return m_labelSlaveName.Text;
			}
			set
			{
				System.Drawing.SizeF realSize;
				System.Drawing.Graphics graph = m_labelSlaveName.CreateGraphics();
				string sSlaveName = value;
				realSize = graph.MeasureString(sSlaveName, m_labelSlaveName.Font);
				// To shorten the name, "..." is appended, then the character just before it is
				// removed until the text fits or no name characters remain. For "ABCDEF" the tries
				// are "ABCDE...", then "ABCD...", and so on. The full name goes into the tooltip
				// only in this branch, and a tooltip from an earlier long name stays in place when
				// a shorter name fits.
				if(realSize.Width > m_labelSlaveName.Width)
				{
					int iLenght = sSlaveName.Length;
					sSlaveName += "...";
					do
					{
						sSlaveName = sSlaveName.Remove(iLenght-1,1);
						iLenght--;
						realSize = graph.MeasureString(sSlaveName, m_labelSlaveName.Font);
					}
					while(iLenght > 0 && realSize.Width > m_labelSlaveName.Width);
					m_labelSlaveNameToolTip.SetToolTip(m_labelSlaveName, value);
				}
				// The Graphics object is used only for measuring and is released before the label
				// text is set.
				graph.Dispose();
				m_labelSlaveName.Text = sSlaveName;
			}

		}

		public DecoderControl()
		{
			// 
			// Required for Windows.Forms Class Composition Designer support
			//
			InitializeComponent();

			// Setting these through the properties loads the Undefined image. The illuminator
			// status is not set, so its field holds Normal, the enum's zero value, while its LED
			// keeps the designer image.
			CameraLedStatus = LedStates.Undefined;
			DecoderLedStatus = LedStates.Undefined;
			CameraTooltip = "Disconnected";
			DecoderTooltip = "Disconnected";
		}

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
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DecoderControl));
			this.m_imageList = new System.Windows.Forms.ImageList(this.components);
			this.m_DecProgressBar = new System.Windows.Forms.ProgressBar();
			this.m_DecProgressPanel = new System.Windows.Forms.Panel();
			this.m_DecLoadText = new System.Windows.Forms.TextBox();
			this.m_errorProvider = new System.Windows.Forms.ErrorProvider();
			this.m_labelSlaveName = new System.Windows.Forms.Label();
			this.m_CameraLed = new System.Windows.Forms.PictureBox();
			this.m_cameraToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.m_decoderToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.m_labelPercent = new System.Windows.Forms.Label();
			this.m_DecoderLed = new System.Windows.Forms.PictureBox();
			this.m_IlluminatorLed = new System.Windows.Forms.PictureBox();
			this.label1 = new System.Windows.Forms.Label();
			this.m_TotLoadText = new System.Windows.Forms.TextBox();
			this.m_TotProgressBar = new System.Windows.Forms.ProgressBar();
			this.m_TotProgressPanel = new System.Windows.Forms.Panel();
			this.m_labelSlaveNameToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// m_imageList
			// 
			this.m_imageList.ImageSize = new System.Drawing.Size(16, 16);
			this.m_imageList.ImageStream = (System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_imageList.ImageStream"));
			this.m_imageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// m_DecProgressBar
			// 
			this.m_DecProgressBar.Location = new System.Drawing.Point(224, 4);
			this.m_DecProgressBar.Name = "m_DecProgressBar";
			this.m_DecProgressBar.Size = new System.Drawing.Size(56, 16);
			this.m_DecProgressBar.TabIndex = 0;
			// 
			// m_DecProgressPanel
			// 
			this.m_DecProgressPanel.Location = new System.Drawing.Point(220, 0);
			this.m_DecProgressPanel.Name = "m_DecProgressPanel";
			this.m_DecProgressPanel.Size = new System.Drawing.Size(64, 24);
			this.m_DecProgressPanel.TabIndex = 1;
			// 
			// m_DecLoadText
			// 
			this.m_DecLoadText.Location = new System.Drawing.Point(160, 2);
			this.m_DecLoadText.Name = "m_DecLoadText";
			this.m_DecLoadText.ReadOnly = true;
			this.m_DecLoadText.Size = new System.Drawing.Size(40, 20);
			this.m_DecLoadText.TabIndex = 2;
			this.m_DecLoadText.Text = "50";
			this.m_DecLoadText.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// m_errorProvider
			// 
			this.m_errorProvider.BlinkRate = 500;
			this.m_errorProvider.ContainerControl = this;
			// 
			// m_labelSlaveName
			// 
			this.m_labelSlaveName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_labelSlaveName.Location = new System.Drawing.Point(12, 4);
			this.m_labelSlaveName.Name = "m_labelSlaveName";
			this.m_labelSlaveName.Size = new System.Drawing.Size(104, 16);
			this.m_labelSlaveName.TabIndex = 4;
			this.m_labelSlaveName.Text = "Decoder";
			this.m_labelSlaveName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// m_CameraLed
			// 
			this.m_CameraLed.BackColor = System.Drawing.Color.Transparent;
			this.m_CameraLed.Image = ((System.Drawing.Image)(resources.GetObject("m_CameraLed.Image")));
			this.m_CameraLed.Location = new System.Drawing.Point(448, 4);
			this.m_CameraLed.Name = "m_CameraLed";
			this.m_CameraLed.Size = new System.Drawing.Size(16, 16);
			this.m_CameraLed.TabIndex = 5;
			this.m_CameraLed.TabStop = false;
			// 
			// m_cameraToolTip
			// 
			this.m_cameraToolTip.ShowAlways = true;
			// 
			// m_decoderToolTip
			// 
			this.m_decoderToolTip.ShowAlways = true;
			// 
			// m_labelPercent
			// 
			this.m_labelPercent.Location = new System.Drawing.Point(200, 1);
			this.m_labelPercent.Name = "m_labelPercent";
			this.m_labelPercent.Size = new System.Drawing.Size(16, 23);
			this.m_labelPercent.TabIndex = 6;
			this.m_labelPercent.Text = "%";
			this.m_labelPercent.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// m_DecoderLed
			// 
			this.m_DecoderLed.BackColor = System.Drawing.Color.Transparent;
			this.m_DecoderLed.Image = ((System.Drawing.Image)(resources.GetObject("m_DecoderLed.Image")));
			this.m_DecoderLed.Location = new System.Drawing.Point(120, 4);
			this.m_DecoderLed.Name = "m_DecoderLed";
			this.m_DecoderLed.Size = new System.Drawing.Size(16, 16);
			this.m_DecoderLed.TabIndex = 7;
			this.m_DecoderLed.TabStop = false;
			// 
			// m_IlluminatorLed
			// 
			this.m_IlluminatorLed.BackColor = System.Drawing.Color.Transparent;
			this.m_IlluminatorLed.Image = ((System.Drawing.Image)(resources.GetObject("m_IlluminatorLed.Image")));
			this.m_IlluminatorLed.Location = new System.Drawing.Point(512, 4);
			this.m_IlluminatorLed.Name = "m_IlluminatorLed";
			this.m_IlluminatorLed.Size = new System.Drawing.Size(16, 16);
			this.m_IlluminatorLed.TabIndex = 8;
			this.m_IlluminatorLed.TabStop = false;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(344, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(16, 23);
			this.label1.TabIndex = 12;
			this.label1.Text = "%";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// m_TotLoadText
			// 
			this.m_TotLoadText.Location = new System.Drawing.Point(304, 2);
			this.m_TotLoadText.Name = "m_TotLoadText";
			this.m_TotLoadText.ReadOnly = true;
			this.m_TotLoadText.Size = new System.Drawing.Size(40, 20);
			this.m_TotLoadText.TabIndex = 11;
			this.m_TotLoadText.Text = "50";
			this.m_TotLoadText.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// m_TotProgressBar
			// 
			this.m_TotProgressBar.Location = new System.Drawing.Point(368, 4);
			this.m_TotProgressBar.Name = "m_TotProgressBar";
			this.m_TotProgressBar.Size = new System.Drawing.Size(56, 16);
			this.m_TotProgressBar.TabIndex = 9;
			// 
			// m_TotProgressPanel
			// 
			this.m_TotProgressPanel.Location = new System.Drawing.Point(364, 0);
			this.m_TotProgressPanel.Name = "m_TotProgressPanel";
			this.m_TotProgressPanel.Size = new System.Drawing.Size(64, 24);
			this.m_TotProgressPanel.TabIndex = 10;
			// 
			// m_labelSlaveNameToolTip
			// 
			this.m_labelSlaveNameToolTip.ShowAlways = true;
			// 
			// DecoderControl
			// 
			this.Controls.Add(this.label1);
			this.Controls.Add(this.m_TotLoadText);
			this.Controls.Add(this.m_TotProgressBar);
			this.Controls.Add(this.m_TotProgressPanel);
			this.Controls.Add(this.m_IlluminatorLed);
			this.Controls.Add(this.m_DecoderLed);
			this.Controls.Add(this.m_labelPercent);
			this.Controls.Add(this.m_CameraLed);
			this.Controls.Add(this.m_DecLoadText);
			this.Controls.Add(this.m_DecProgressBar);
			this.Controls.Add(this.m_DecProgressPanel);
			this.Controls.Add(this.m_labelSlaveName);
			this.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Name = "DecoderControl";
			this.Size = new System.Drawing.Size(544, 24);
			this.EnabledChanged += new System.EventHandler(this.DecoderControl_EnabledChanged);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
