using MivoVex;
using Color = System.Drawing.Color;
using FontStyle = System.Drawing.FontStyle;
namespace AutoPacktrackCalibration
{
    public partial class ProcessingForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProcessingForm));
            this.m_panelButtons = new System.Windows.Forms.Panel();
            this.StepProgressBar = new System.Windows.Forms.ProgressBar();
            this.m_panelScrollbars = new System.Windows.Forms.Panel();
            this.m_scanner_groupBox = new System.Windows.Forms.GroupBox();
            this.m_Roll_panel = new System.Windows.Forms.Panel();
            this.m_ctlRollBox = new MivoVex.CRollBox();
            this.Button32 = new AutoPacktrackCalibration.LabelledButton();
            this.Button31 = new AutoPacktrackCalibration.LabelledButton();
            this.Button30 = new AutoPacktrackCalibration.LabelledButton();
            this.Button29 = new AutoPacktrackCalibration.LabelledButton();
            this.Button28 = new AutoPacktrackCalibration.LabelledButton();
            this.Button27 = new AutoPacktrackCalibration.LabelledButton();
            this.Button26 = new AutoPacktrackCalibration.LabelledButton();
            this.Button25 = new AutoPacktrackCalibration.LabelledButton();
            this.Button24 = new AutoPacktrackCalibration.LabelledButton();
            this.Button23 = new AutoPacktrackCalibration.LabelledButton();
            this.Button22 = new AutoPacktrackCalibration.LabelledButton();
            this.Button21 = new AutoPacktrackCalibration.LabelledButton();
            this.Button20 = new AutoPacktrackCalibration.LabelledButton();
            this.Button19 = new AutoPacktrackCalibration.LabelledButton();
            this.Button18 = new AutoPacktrackCalibration.LabelledButton();
            this.Button17 = new AutoPacktrackCalibration.LabelledButton();
            this.Button16 = new AutoPacktrackCalibration.LabelledButton();
            this.Button15 = new AutoPacktrackCalibration.LabelledButton();
            this.Button14 = new AutoPacktrackCalibration.LabelledButton();
            this.Button13 = new AutoPacktrackCalibration.LabelledButton();
            this.Button12 = new AutoPacktrackCalibration.LabelledButton();
            this.Button11 = new AutoPacktrackCalibration.LabelledButton();
            this.Button10 = new AutoPacktrackCalibration.LabelledButton();
            this.Button9 = new AutoPacktrackCalibration.LabelledButton();
            this.Button8 = new AutoPacktrackCalibration.LabelledButton();
            this.Button7 = new AutoPacktrackCalibration.LabelledButton();
            this.Button6 = new AutoPacktrackCalibration.LabelledButton();
            this.Button5 = new AutoPacktrackCalibration.LabelledButton();
            this.Button4 = new AutoPacktrackCalibration.LabelledButton();
            this.Button3 = new AutoPacktrackCalibration.LabelledButton();
            this.Button2 = new AutoPacktrackCalibration.LabelledButton();
            this.Button1 = new AutoPacktrackCalibration.LabelledButton();
            this.Button41 = new AutoPacktrackCalibration.LabelledButton();
            this.Button40 = new AutoPacktrackCalibration.LabelledButton();
            this.m_panelButtons.SuspendLayout();
            this.m_panelScrollbars.SuspendLayout();
            this.m_scanner_groupBox.SuspendLayout();
            this.m_Roll_panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_panelButtons
            // 
            this.m_panelButtons.Controls.Add(this.Button41);
            this.m_panelButtons.Controls.Add(this.Button40);
            this.m_panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_panelButtons.Location = new System.Drawing.Point(0, 419);
            this.m_panelButtons.MinimumSize = new System.Drawing.Size(992, 61);
            this.m_panelButtons.Name = "m_panelButtons";
            this.m_panelButtons.Size = new System.Drawing.Size(992, 61);
            this.m_panelButtons.TabIndex = 2;
            // 
            // StepProgressBar
            // 
            this.StepProgressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.StepProgressBar.Location = new System.Drawing.Point(26, 139);
            this.StepProgressBar.Name = "StepProgressBar";
            this.StepProgressBar.Size = new System.Drawing.Size(940, 23);
            this.StepProgressBar.TabIndex = 0;
            this.StepProgressBar.Click += new System.EventHandler(this.m_StepProgressBar_Click);
            // 
            // m_panelScrollbars
            // 
            this.m_panelScrollbars.Controls.Add(this.m_scanner_groupBox);
            this.m_panelScrollbars.Controls.Add(this.StepProgressBar);
            this.m_panelScrollbars.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_panelScrollbars.Location = new System.Drawing.Point(0, 0);
            this.m_panelScrollbars.Name = "m_panelScrollbars";
            this.m_panelScrollbars.Size = new System.Drawing.Size(992, 181);
            this.m_panelScrollbars.TabIndex = 0;
            this.m_panelScrollbars.Paint += new System.Windows.Forms.PaintEventHandler(this.m_panelScrollbars_Paint);
            // 
            // m_scanner_groupBox
            // 
            this.m_scanner_groupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_scanner_groupBox.Controls.Add(this.Button32);
            this.m_scanner_groupBox.Controls.Add(this.Button31);
            this.m_scanner_groupBox.Controls.Add(this.Button30);
            this.m_scanner_groupBox.Controls.Add(this.Button29);
            this.m_scanner_groupBox.Controls.Add(this.Button28);
            this.m_scanner_groupBox.Controls.Add(this.Button27);
            this.m_scanner_groupBox.Controls.Add(this.Button26);
            this.m_scanner_groupBox.Controls.Add(this.Button25);
            this.m_scanner_groupBox.Controls.Add(this.Button24);
            this.m_scanner_groupBox.Controls.Add(this.Button23);
            this.m_scanner_groupBox.Controls.Add(this.Button22);
            this.m_scanner_groupBox.Controls.Add(this.Button21);
            this.m_scanner_groupBox.Controls.Add(this.Button20);
            this.m_scanner_groupBox.Controls.Add(this.Button19);
            this.m_scanner_groupBox.Controls.Add(this.Button18);
            this.m_scanner_groupBox.Controls.Add(this.Button17);
            this.m_scanner_groupBox.Controls.Add(this.Button16);
            this.m_scanner_groupBox.Controls.Add(this.Button15);
            this.m_scanner_groupBox.Controls.Add(this.Button14);
            this.m_scanner_groupBox.Controls.Add(this.Button13);
            this.m_scanner_groupBox.Controls.Add(this.Button12);
            this.m_scanner_groupBox.Controls.Add(this.Button11);
            this.m_scanner_groupBox.Controls.Add(this.Button10);
            this.m_scanner_groupBox.Controls.Add(this.Button9);
            this.m_scanner_groupBox.Controls.Add(this.Button8);
            this.m_scanner_groupBox.Controls.Add(this.Button7);
            this.m_scanner_groupBox.Controls.Add(this.Button6);
            this.m_scanner_groupBox.Controls.Add(this.Button5);
            this.m_scanner_groupBox.Controls.Add(this.Button4);
            this.m_scanner_groupBox.Controls.Add(this.Button3);
            this.m_scanner_groupBox.Controls.Add(this.Button2);
            this.m_scanner_groupBox.Controls.Add(this.Button1);
            this.m_scanner_groupBox.Location = new System.Drawing.Point(26, 12);
            this.m_scanner_groupBox.Name = "m_scanner_groupBox";
            this.m_scanner_groupBox.Size = new System.Drawing.Size(940, 91);
            this.m_scanner_groupBox.TabIndex = 35;
            this.m_scanner_groupBox.TabStop = false;
            this.m_scanner_groupBox.Text = "scanners:";
            // 
            // m_Roll_panel
            // 
            this.m_Roll_panel.Controls.Add(this.m_ctlRollBox);
            this.m_Roll_panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_Roll_panel.Location = new System.Drawing.Point(0, 181);
            this.m_Roll_panel.Name = "m_Roll_panel";
            this.m_Roll_panel.Size = new System.Drawing.Size(992, 238);
            this.m_Roll_panel.TabIndex = 3;
            // 
            // m_ctlRollBox
            // 
            this.m_ctlRollBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ctlRollBox.BackColor = System.Drawing.SystemColors.Window;
            this.m_ctlRollBox.bContextMenuEnabled = false;
            this.m_ctlRollBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_ctlRollBox.CausesValidation = false;
            this.m_ctlRollBox.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.m_ctlRollBox.Font = new System.Drawing.Font("Lucida Console", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_ctlRollBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.m_ctlRollBox.Location = new System.Drawing.Point(26, 2);
            this.m_ctlRollBox.MinimumSize = new System.Drawing.Size(4, 200);
            this.m_ctlRollBox.Name = "m_ctlRollBox";
            this.m_ctlRollBox.ReadOnly = true;
            this.m_ctlRollBox.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.ForcedBoth;
            this.m_ctlRollBox.ShortcutsEnabled = false;
            this.m_ctlRollBox.Size = new System.Drawing.Size(940, 233);
            this.m_ctlRollBox.TabIndex = 3;
            this.m_ctlRollBox.Text = "";
            this.m_ctlRollBox.WordWrap = false;
            // 
            // Button32
            // 
            this.Button32.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.Button32.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.Button32.Enabled = false;
            this.Button32.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button32.Functionality = AutoPacktrackCalibration.LabelledButton.BtnFunctionality.None;
            this.Button32.Location = new System.Drawing.Point(866, 49);
            this.Button32.Name = "Button32";
            this.Button32.Size = new System.Drawing.Size(50, 23);
            this.Button32.TabIndex = 34;
            this.Button32.Text = "32-XX";
            this.Button32.UseVisualStyleBackColor = false;
            this.Button32.Visible = false;
            this.Button32.Click += new System.EventHandler(this.m_slave32_button_Click);
            // 
            // Button31
            // 
            this.Button31.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.Button31.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.Button31.Enabled = false;
            this.Button31.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button31.Functionality = AutoPacktrackCalibration.LabelledButton.BtnFunctionality.None;
            this.Button31.Location = new System.Drawing.Point(810, 49);
            this.Button31.Name = "Button31";
            this.Button31.Size = new System.Drawing.Size(50, 23);
            this.Button31.TabIndex = 33;
            this.Button31.Text = "31-XX";
            this.Button31.UseVisualStyleBackColor = false;
            this.Button31.Visible = false;
            // 
            // Button30
            // 
            this.Button30.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.Button30.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.Button30.Enabled = false;
            this.Button30.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button30.Functionality = AutoPacktrackCalibration.LabelledButton.BtnFunctionality.None;
            this.Button30.Location = new System.Drawing.Point(754, 49);
            this.Button30.Name = "Button30";
            this.Button30.Size = new System.Drawing.Size(50, 23);
            this.Button30.TabIndex = 32;
            this.Button30.Text = "30-XX";
            this.Button30.UseVisualStyleBackColor = false;
            this.Button30.Visible = false;
            // 
            // Button29
            // 
            this.Button29.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.Button29.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.Button29.Enabled = false;
            this.Button29.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button29.Functionality = AutoPacktrackCalibration.LabelledButton.BtnFunctionality.None;
            this.Button29.Location = new System.Drawing.Point(698, 49);
            this.Button29.Name = "Button29";
            this.Button29.Size = new System.Drawing.Size(50, 23);
            this.Button29.TabIndex = 31;
            this.Button29.Text = "29-XX";
            this.Button29.UseVisualStyleBackColor = false;
            this.Button29.Visible = false;
            // 
            // Button28
            // 
            this.Button28.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.Button28.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.Button28.Enabled = false;
            this.Button28.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button28.Functionality = AutoPacktrackCalibration.LabelledButton.BtnFunctionality.None;
            this.Button28.Location = new System.Drawing.Point(642, 49);
            this.Button28.Name = "Button28";
            this.Button28.Size = new System.Drawing.Size(50, 23);
            this.Button28.TabIndex = 30;
            this.Button28.Text = "28-XX";
            this.Button28.UseVisualStyleBackColor = false;
            this.Button28.Visible = false;
            // 
            // Button27
            // 
            this.Button27.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.Button27.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.Button27.Enabled = false;
            this.Button27.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button27.Functionality = AutoPacktrackCalibration.LabelledButton.BtnFunctionality.None;
            this.Button27.Location = new System.Drawing.Point(586, 49);
            this.Button27.Name = "Button27";
            this.Button27.Size = new System.Drawing.Size(50, 23);
            this.Button27.TabIndex = 29;
            this.Button27.Text = "27-XX";
            this.Button27.UseVisualStyleBackColor = false;
            this.Button27.Visible = false;
            // 
            // Button26
            // 
            this.Button26.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.Button26.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.Button26.Enabled = false;
            this.Button26.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button26.Functionality = AutoPacktrackCalibration.LabelledButton.BtnFunctionality.None;
            this.Button26.Location = new System.Drawing.Point(528, 49);
            this.Button26.Name = "Button26";
            this.Button26.Size = new System.Drawing.Size(50, 23);
            this.Button26.TabIndex = 28;
            this.Button26.Text = "26-XX";
            this.Button26.UseVisualStyleBackColor = false;
            this.Button26.Visible = false;
            // 
            // Button25
            // 
            this.Button25.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.Button25.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.Button25.Enabled = false;
            this.Button25.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button25.Functionality = AutoPacktrackCalibration.LabelledButton.BtnFunctionality.None;
            this.Button25.Location = new System.Drawing.Point(472, 49);
            this.Button25.Name = "Button25";
            this.Button25.Size = new System.Drawing.Size(50, 23);
            this.Button25.TabIndex = 27;
            this.Button25.Text = "25-XX";
            this.Button25.UseVisualStyleBackColor = false;
            this.Button25.Visible = false;
            // 
            // Button24
            // 
            this.Button24.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.Button24.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.Button24.Enabled = false;
            this.Button24.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button24.Functionality = AutoPacktrackCalibration.LabelledButton.BtnFunctionality.None;
            this.Button24.Location = new System.Drawing.Point(416, 49);
            this.Button24.Name = "Button24";
            this.Button24.Size = new System.Drawing.Size(50, 23);
            this.Button24.TabIndex = 26;
            this.Button24.Text = "24-XX";
            this.Button24.UseVisualStyleBackColor = false;
            this.Button24.Visible = false;
            // 
            // Button23
            // 
            this.Button23.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.Button23.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.Button23.Enabled = false;
            this.Button23.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button23.Functionality = AutoPacktrackCalibration.LabelledButton.BtnFunctionality.None;
            this.Button23.Location = new System.Drawing.Point(360, 49);
            this.Button23.Name = "Button23";
            this.Button23.Size = new System.Drawing.Size(50, 23);
            this.Button23.TabIndex = 25;
            this.Button23.Text = "23-XX";
            this.Button23.UseVisualStyleBackColor = false;
            this.Button23.Visible = false;
            // 
            // Button22
            // 
            this.Button22.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.Button22.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.Button22.Enabled = false;
            this.Button22.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button22.Functionality = AutoPacktrackCalibration.LabelledButton.BtnFunctionality.None;
            this.Button22.Location = new System.Drawing.Point(304, 49);
            this.Button22.Name = "Button22";
            this.Button22.Size = new System.Drawing.Size(50, 23);
            this.Button22.TabIndex = 24;
            this.Button22.Text = "22-XX";
            this.Button22.UseVisualStyleBackColor = false;
            this.Button22.Visible = false;
            // 
            // Button21
            // 
            this.Button21.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.Button21.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.Button21.Enabled = false;
            this.Button21.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button21.Functionality = AutoPacktrackCalibration.LabelledButton.BtnFunctionality.None;
            this.Button21.Location = new System.Drawing.Point(248, 49);
            this.Button21.Name = "Button21";
            this.Button21.Size = new System.Drawing.Size(50, 23);
            this.Button21.TabIndex = 23;
            this.Button21.Text = "21-XX";
            this.Button21.UseVisualStyleBackColor = false;
            this.Button21.Visible = false;
            this.Button21.Click += new System.EventHandler(this.m_slave21_button_Click);
            // 
            // Button20
            // 
            this.Button20.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.Button20.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.Button20.Enabled = false;
            this.Button20.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button20.Functionality = AutoPacktrackCalibration.LabelledButton.BtnFunctionality.None;
            this.Button20.Location = new System.Drawing.Point(192, 49);
            this.Button20.Name = "Button20";
            this.Button20.Size = new System.Drawing.Size(50, 23);
            this.Button20.TabIndex = 22;
            this.Button20.Text = "20-XX";
            this.Button20.UseVisualStyleBackColor = false;
            this.Button20.Visible = false;
            // 
            // Button19
            // 
            this.Button19.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.Button19.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.Button19.Enabled = false;
            this.Button19.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button19.Functionality = AutoPacktrackCalibration.LabelledButton.BtnFunctionality.None;
            this.Button19.Location = new System.Drawing.Point(136, 49);
            this.Button19.Name = "Button19";
            this.Button19.Size = new System.Drawing.Size(50, 23);
            this.Button19.TabIndex = 21;
            this.Button19.Text = "19-XX";
            this.Button19.UseVisualStyleBackColor = false;
            this.Button19.Visible = false;
            // 
            // Button18
            // 
            this.Button18.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.Button18.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.Button18.Enabled = false;
            this.Button18.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button18.Functionality = AutoPacktrackCalibration.LabelledButton.BtnFunctionality.None;
            this.Button18.Location = new System.Drawing.Point(80, 49);
            this.Button18.Name = "Button18";
            this.Button18.Size = new System.Drawing.Size(50, 23);
            this.Button18.TabIndex = 20;
            this.Button18.Text = "18-XX";
            this.Button18.UseVisualStyleBackColor = false;
            this.Button18.Visible = false;
            // 
            // Button17
            // 
            this.Button17.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.Button17.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.Button17.Enabled = false;
            this.Button17.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button17.Functionality = AutoPacktrackCalibration.LabelledButton.BtnFunctionality.None;
            this.Button17.Location = new System.Drawing.Point(24, 49);
            this.Button17.Name = "Button17";
            this.Button17.Size = new System.Drawing.Size(50, 23);
            this.Button17.TabIndex = 19;
            this.Button17.Text = "17-XX";
            this.Button17.UseVisualStyleBackColor = false;
            this.Button17.Visible = false;
            // 
            // Button16
            // 
            this.Button16.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.Button16.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.Button16.Enabled = false;
            this.Button16.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button16.Functionality = AutoPacktrackCalibration.LabelledButton.BtnFunctionality.None;
            this.Button16.Location = new System.Drawing.Point(866, 20);
            this.Button16.Name = "Button16";
            this.Button16.Size = new System.Drawing.Size(50, 23);
            this.Button16.TabIndex = 18;
            this.Button16.Text = "16-XX";
            this.Button16.UseVisualStyleBackColor = false;
            this.Button16.Visible = false;
            // 
            // Button15
            // 
            this.Button15.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.Button15.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.Button15.Enabled = false;
            this.Button15.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button15.Functionality = AutoPacktrackCalibration.LabelledButton.BtnFunctionality.None;
            this.Button15.Location = new System.Drawing.Point(810, 20);
            this.Button15.Name = "Button15";
            this.Button15.Size = new System.Drawing.Size(50, 23);
            this.Button15.TabIndex = 17;
            this.Button15.Text = "15-XX";
            this.Button15.UseVisualStyleBackColor = false;
            this.Button15.Visible = false;
            // 
            // Button14
            // 
            this.Button14.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.Button14.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.Button14.Enabled = false;
            this.Button14.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button14.Functionality = AutoPacktrackCalibration.LabelledButton.BtnFunctionality.None;
            this.Button14.Location = new System.Drawing.Point(754, 20);
            this.Button14.Name = "Button14";
            this.Button14.Size = new System.Drawing.Size(50, 23);
            this.Button14.TabIndex = 16;
            this.Button14.Text = "14-XX";
            this.Button14.UseVisualStyleBackColor = false;
            this.Button14.Visible = false;
            // 
            // Button13
            // 
            this.Button13.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.Button13.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.Button13.Enabled = false;
            this.Button13.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button13.Functionality = AutoPacktrackCalibration.LabelledButton.BtnFunctionality.None;
            this.Button13.Location = new System.Drawing.Point(698, 20);
            this.Button13.Name = "Button13";
            this.Button13.Size = new System.Drawing.Size(50, 23);
            this.Button13.TabIndex = 15;
            this.Button13.Text = "13-XX";
            this.Button13.UseVisualStyleBackColor = false;
            this.Button13.Visible = false;
            // 
            // Button12
            // 
            this.Button12.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.Button12.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.Button12.Enabled = false;
            this.Button12.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button12.Functionality = AutoPacktrackCalibration.LabelledButton.BtnFunctionality.None;
            this.Button12.Location = new System.Drawing.Point(642, 20);
            this.Button12.Name = "Button12";
            this.Button12.Size = new System.Drawing.Size(50, 23);
            this.Button12.TabIndex = 14;
            this.Button12.Text = "12-XX";
            this.Button12.UseVisualStyleBackColor = false;
            this.Button12.Visible = false;
            // 
            // Button11
            // 
            this.Button11.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.Button11.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.Button11.Enabled = false;
            this.Button11.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button11.Functionality = AutoPacktrackCalibration.LabelledButton.BtnFunctionality.None;
            this.Button11.Location = new System.Drawing.Point(586, 20);
            this.Button11.Name = "Button11";
            this.Button11.Size = new System.Drawing.Size(50, 23);
            this.Button11.TabIndex = 13;
            this.Button11.Text = "11-XX";
            this.Button11.UseVisualStyleBackColor = false;
            this.Button11.Visible = false;
            // 
            // Button10
            // 
            this.Button10.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.Button10.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.Button10.Enabled = false;
            this.Button10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button10.Functionality = AutoPacktrackCalibration.LabelledButton.BtnFunctionality.None;
            this.Button10.Location = new System.Drawing.Point(528, 20);
            this.Button10.Name = "Button10";
            this.Button10.Size = new System.Drawing.Size(50, 23);
            this.Button10.TabIndex = 12;
            this.Button10.Text = "10-XX";
            this.Button10.UseVisualStyleBackColor = false;
            this.Button10.Visible = false;
            // 
            // Button9
            // 
            this.Button9.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.Button9.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.Button9.Enabled = false;
            this.Button9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button9.Functionality = AutoPacktrackCalibration.LabelledButton.BtnFunctionality.None;
            this.Button9.Location = new System.Drawing.Point(472, 20);
            this.Button9.Name = "Button9";
            this.Button9.Size = new System.Drawing.Size(50, 23);
            this.Button9.TabIndex = 11;
            this.Button9.Text = "09-XX";
            this.Button9.UseVisualStyleBackColor = false;
            this.Button9.Visible = false;
            // 
            // Button8
            // 
            this.Button8.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.Button8.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.Button8.Enabled = false;
            this.Button8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button8.Functionality = AutoPacktrackCalibration.LabelledButton.BtnFunctionality.None;
            this.Button8.Location = new System.Drawing.Point(416, 20);
            this.Button8.Name = "Button8";
            this.Button8.Size = new System.Drawing.Size(50, 23);
            this.Button8.TabIndex = 10;
            this.Button8.Text = "08-XX";
            this.Button8.UseVisualStyleBackColor = false;
            this.Button8.Visible = false;
            // 
            // Button7
            // 
            this.Button7.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.Button7.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.Button7.Enabled = false;
            this.Button7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button7.Functionality = AutoPacktrackCalibration.LabelledButton.BtnFunctionality.None;
            this.Button7.Location = new System.Drawing.Point(360, 20);
            this.Button7.Name = "Button7";
            this.Button7.Size = new System.Drawing.Size(50, 23);
            this.Button7.TabIndex = 9;
            this.Button7.Text = "07-XX";
            this.Button7.UseVisualStyleBackColor = false;
            this.Button7.Visible = false;
            // 
            // Button6
            // 
            this.Button6.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.Button6.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.Button6.Enabled = false;
            this.Button6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button6.Functionality = AutoPacktrackCalibration.LabelledButton.BtnFunctionality.None;
            this.Button6.Location = new System.Drawing.Point(304, 20);
            this.Button6.Name = "Button6";
            this.Button6.Size = new System.Drawing.Size(50, 23);
            this.Button6.TabIndex = 8;
            this.Button6.Text = "06-XX";
            this.Button6.UseVisualStyleBackColor = false;
            this.Button6.Visible = false;
            // 
            // Button5
            // 
            this.Button5.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.Button5.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.Button5.Enabled = false;
            this.Button5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button5.Functionality = AutoPacktrackCalibration.LabelledButton.BtnFunctionality.None;
            this.Button5.Location = new System.Drawing.Point(248, 20);
            this.Button5.Name = "Button5";
            this.Button5.Size = new System.Drawing.Size(50, 23);
            this.Button5.TabIndex = 7;
            this.Button5.Text = "05-XX";
            this.Button5.UseVisualStyleBackColor = false;
            this.Button5.Visible = false;
            // 
            // Button4
            // 
            this.Button4.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.Button4.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.Button4.Enabled = false;
            this.Button4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button4.Functionality = AutoPacktrackCalibration.LabelledButton.BtnFunctionality.None;
            this.Button4.Location = new System.Drawing.Point(192, 20);
            this.Button4.Name = "Button4";
            this.Button4.Size = new System.Drawing.Size(50, 23);
            this.Button4.TabIndex = 6;
            this.Button4.Text = "04-XX";
            this.Button4.UseVisualStyleBackColor = false;
            this.Button4.Visible = false;
            // 
            // Button3
            // 
            this.Button3.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.Button3.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.Button3.Enabled = false;
            this.Button3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Button3.Functionality = AutoPacktrackCalibration.LabelledButton.BtnFunctionality.None;
            this.Button3.Location = new System.Drawing.Point(136, 20);
            this.Button3.Name = "Button3";
            this.Button3.Size = new System.Drawing.Size(50, 23);
            this.Button3.TabIndex = 5;
            this.Button3.Text = "03-XX";
            this.Button3.UseVisualStyleBackColor = false;
            this.Button3.Visible = false;
            // 
            // Button2
            // 
            this.Button2.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.Button2.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.Button2.Enabled = false;
            this.Button2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button2.Functionality = AutoPacktrackCalibration.LabelledButton.BtnFunctionality.None;
            this.Button2.Location = new System.Drawing.Point(80, 20);
            this.Button2.Name = "Button2";
            this.Button2.Size = new System.Drawing.Size(50, 23);
            this.Button2.TabIndex = 4;
            this.Button2.Text = "02-XX";
            this.Button2.UseVisualStyleBackColor = false;
            this.Button2.Visible = false;
            // 
            // Button1
            // 
            this.Button1.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.Button1.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.Button1.Enabled = false;
            this.Button1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button1.Functionality = AutoPacktrackCalibration.LabelledButton.BtnFunctionality.None;
            this.Button1.Location = new System.Drawing.Point(24, 20);
            this.Button1.Name = "Button1";
            this.Button1.Size = new System.Drawing.Size(50, 23);
            this.Button1.TabIndex = 2;
            this.Button1.Text = "01-XX";
            this.Button1.UseVisualStyleBackColor = false;
            this.Button1.Visible = false;
            this.Button1.Click += new System.EventHandler(this.button5_Click);
            // 
            // Button41
            // 
            this.Button41.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.Button41.Functionality = AutoPacktrackCalibration.LabelledButton.BtnFunctionality.None;
            this.Button41.Location = new System.Drawing.Point(891, 19);
            this.Button41.Name = "Button41";
            this.Button41.Size = new System.Drawing.Size(75, 23);
            this.Button41.TabIndex = 0;
            this.Button41.Text = "&Stop";
            this.Button41.UseVisualStyleBackColor = true;
            this.Button41.Click += new System.EventHandler(this.m_AnyBtnClick);
            // 
            // Button40
            // 
            this.Button40.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.Button40.Functionality = AutoPacktrackCalibration.LabelledButton.BtnFunctionality.None;
            this.Button40.Location = new System.Drawing.Point(794, 19);
            this.Button40.Name = "Button40";
            this.Button40.Size = new System.Drawing.Size(75, 23);
            this.Button40.TabIndex = 0;
            this.Button40.Text = "&Next >>";
            this.Button40.UseVisualStyleBackColor = true;
            this.Button40.Click += new System.EventHandler(this.m_AnyBtnClick);
            // 
            // ProcessingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(992, 480);
            this.Controls.Add(this.m_Roll_panel);
            this.Controls.Add(this.m_panelScrollbars);
            this.Controls.Add(this.m_panelButtons);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(1000, 514);
            this.Name = "ProcessingForm";
            this.VisibleChanged += new System.EventHandler(this.ProcessingForm_VisibleChanged);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ProcessingForm_FormClosing);
            this.m_panelButtons.ResumeLayout(false);
            this.m_panelScrollbars.ResumeLayout(false);
            this.m_scanner_groupBox.ResumeLayout(false);
            this.m_Roll_panel.ResumeLayout(false);
            this.ResumeLayout(false);

        }



        #endregion



        private System.Windows.Forms.Panel m_panelButtons;
        private LabelledButton Button40;
        private LabelledButton Button41;

        private System.Windows.Forms.ProgressBar StepProgressBar;
        private LabelledButton Button1;
        private CRollBox m_ctlRollBox;
        private System.Windows.Forms.Panel m_panelScrollbars;
        private System.Windows.Forms.Panel m_Roll_panel;

        private LabelledButton Button9;
        private LabelledButton Button8;
        private LabelledButton Button7;
        private LabelledButton Button6;
        private LabelledButton Button5;
        private LabelledButton Button4;
        private LabelledButton Button3;
        private LabelledButton Button2;
        private LabelledButton Button10;
        private LabelledButton Button32;
        private LabelledButton Button31;
        private LabelledButton Button30;
        private LabelledButton Button29;
        private LabelledButton Button28;
        private LabelledButton Button27;
        private LabelledButton Button26;
        private LabelledButton Button25;
        private LabelledButton Button24;
        private LabelledButton Button23;
        private LabelledButton Button22;
        private LabelledButton Button21;
        private LabelledButton Button20;
        private LabelledButton Button19;
        private LabelledButton Button18;
        private LabelledButton Button17;
        private LabelledButton Button16;
        private LabelledButton Button15;
        private LabelledButton Button14;
        private LabelledButton Button13;
        private LabelledButton Button12;
        private LabelledButton Button11;
        private System.Windows.Forms.GroupBox m_scanner_groupBox;


    }
}
