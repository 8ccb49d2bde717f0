/*
 * A small read-only panel that shows conveyor speed, a package sequence number and a trigger
 * indicator. Each property writes straight to its child control, which holds the only copy of the
 * value.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace UserControls
{
	public class SensorsControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label labelSpeed;
		private System.Windows.Forms.TextBox m_txtSpeed;
		private System.Windows.Forms.Label labelSpeedUnit;
		private System.Windows.Forms.TextBox m_txtPkgSqc;
		private System.Windows.Forms.Label labelPkgSqc;
		private System.Windows.Forms.Label labelTrigg;
		private System.Windows.Forms.Panel panelTrigger;
		private System.ComponentModel.Container components = null;

		public bool Triggering
		{
			// There is no backing field: the state is read back from the panel colour, so any
			// other BackColor set elsewhere reads as false.
			get { return panelTrigger.BackColor == Color.GreenYellow; }
			set { panelTrigger.BackColor = value ? Color.GreenYellow : Color.Gray; }
		}

		public int Speed
		{
			set { m_txtSpeed.Text = value.ToString(); }
		}

		public int PkgSqc
		{
			// This parses the text box, so it returns only what the setter last wrote. The
			// constructor writes 0 so that the first read gets 0 instead of trying to parse the
			// empty text set by the designer.
			get { return int.Parse(m_txtPkgSqc.Text); }
			set { m_txtPkgSqc.Text = value.ToString(); }
		}

		public SensorsControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			Triggering = true;
			Speed = 1000;
			PkgSqc = 0;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
				  components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.labelSpeed = new System.Windows.Forms.Label();
            this.m_txtSpeed = new System.Windows.Forms.TextBox();
            this.labelSpeedUnit = new System.Windows.Forms.Label();
            this.m_txtPkgSqc = new System.Windows.Forms.TextBox();
            this.labelPkgSqc = new System.Windows.Forms.Label();
            this.panelTrigger = new System.Windows.Forms.Panel();
            this.labelTrigg = new System.Windows.Forms.Label();
            this.SuspendLayout();
            this.labelSpeed.Location = new System.Drawing.Point(8, 10);
            this.labelSpeed.Name = "labelSpeed";
            this.labelSpeed.Size = new System.Drawing.Size(100, 16);
            this.labelSpeed.TabIndex = 0;
            this.labelSpeed.Text = "Conveyor Speed:  ";
            this.m_txtSpeed.Location = new System.Drawing.Point(120, 8);
            this.m_txtSpeed.Name = "m_txtSpeed";
            this.m_txtSpeed.ReadOnly = true;
            this.m_txtSpeed.Size = new System.Drawing.Size(64, 20);
            this.m_txtSpeed.TabIndex = 1;
            this.m_txtSpeed.Text = "";
            this.labelSpeedUnit.Location = new System.Drawing.Point(192, 8);
            this.labelSpeedUnit.Name = "labelSpeedUnit";
            this.labelSpeedUnit.Size = new System.Drawing.Size(56, 16);
            this.labelSpeedUnit.TabIndex = 0;
            this.labelSpeedUnit.Text = "mm/sec";
            this.m_txtPkgSqc.Location = new System.Drawing.Point(120, 40);
            this.m_txtPkgSqc.Name = "m_txtPkgSqc";
            this.m_txtPkgSqc.ReadOnly = true;
            this.m_txtPkgSqc.Size = new System.Drawing.Size(64, 20);
            this.m_txtPkgSqc.TabIndex = 3;
            this.m_txtPkgSqc.Text = "";
            this.labelPkgSqc.Location = new System.Drawing.Point(8, 40);
            this.labelPkgSqc.Name = "labelPkgSqc";
            this.labelPkgSqc.Size = new System.Drawing.Size(100, 16);
            this.labelPkgSqc.TabIndex = 2;
            this.labelPkgSqc.Text = "Pkg Sequence:  ";
            this.panelTrigger.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelTrigger.Location = new System.Drawing.Point(120, 72);
            this.panelTrigger.Name = "panelTrigger";
            this.panelTrigger.Size = new System.Drawing.Size(16, 16);
            this.panelTrigger.TabIndex = 4;
            this.labelTrigg.Location = new System.Drawing.Point(8, 72);
            this.labelTrigg.Name = "labelTrigg";
            this.labelTrigg.Size = new System.Drawing.Size(100, 16);
            this.labelTrigg.TabIndex = 5;
            this.labelTrigg.Text = "Triggering:";
            this.Controls.Add(this.labelTrigg);
            this.Controls.Add(this.panelTrigger);
            this.Controls.Add(this.m_txtPkgSqc);
            this.Controls.Add(this.labelPkgSqc);
            this.Controls.Add(this.m_txtSpeed);
            this.Controls.Add(this.labelSpeed);
            this.Controls.Add(this.labelSpeedUnit);
            this.Name = "SensorsControl";
            this.Size = new System.Drawing.Size(248, 96);
            this.ResumeLayout(false);

        }
		#endregion
	}
}
