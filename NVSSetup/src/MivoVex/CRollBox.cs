/*
 * Shows diagnostic text in a read-only rich text box with a bounded history. WriteLine appends a
 * styled line, trims about an eighth of the content directly out of the RTF once the line limit is
 * reached, and scrolls to the bottom; Write appends styled text without ending the line. An
 * optional right-click menu copies the text or saves it as plain text or RTF. The default
 * constructor first chains to the line-limit constructor, which builds the menu.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;

/// ROLLING TEXTBOX specialised to show diagnostic information
namespace MivoVex
{
    /// <summary>
    /// Hidden from COM; trimming works on the inherited Lines and Rtf properties.
    /// </summary>
    [ComVisible(false)]
    public class CRollBox : RichTextBox
    {
        // MaxLines and derived constants
        private const int WM_VSCROLL = 0x0115; // Message for Windows Vertical Scrolling

        private const int SB_BOTTOM = 0x0007;
        /// <summary>
        /// Floor for the line limit; a smaller requested limit is raised to this value.
        /// </summary>
        private const int MAX_LINES = 500;
        /// <summary>
        /// RTF paragraph break as it appears in the Rtf string; Trace counts these to find where to
        /// cut.
        /// </summary>
        private const string pattern = "\\par\r\n"; // salto a parrafo RTF

        private System.ComponentModel.IContainer components;
        private bool enableContextMenu;
        private ContextMenuStrip cms;

        /// <summary>
        /// Line count at which Trace starts trimming, never below MAX_LINES.
        /// </summary>
        private int iMaxLines;
        /// <summary>
        /// Counts WriteLine calls; trimming and Clear leave it unchanged.
        /// </summary>
        private int iCurrLine;

        private void CopyToClipboard(object sender, EventArgs e)
        {
            // The pattern turns each lone LF or lone CR into CRLF, so existing CRLF pairs stay as
            // they are.
            Clipboard.SetText(System.Text.RegularExpressions.Regex.Replace(this.Text, @"((?<!\r)\n)|(\r(?!\n))", "\r\n"));
        }

        private void SaveToFile(object sender, EventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.DefaultExt = "txt";
            dlg.Filter = "Text file (*.txt)|*.txt|RichtText file (*.Rtf)|*.rtf";
            dlg.AddExtension = true;
            dlg.RestoreDirectory = true;
            dlg.Title = "Where do you want to save the file?";
            dlg.InitialDirectory = @"C:/";

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                FileInfo info = new FileInfo(dlg.FileName);
                // Only a .txt extension, in any letter case, gives plain text; any other name goes
                // through SaveFile as rich text.
                if (info.Extension.ToLower().CompareTo(".txt") == 0)
                {
                    // An existing file is replaced, as the dialog has asked.
                    FileStream stream = new FileStream(info.FullName, FileMode.Create);
                    StreamWriter sw = new StreamWriter(stream, System.Text.Encoding.UTF8);
                    // AutoFlush pushes the text to the stream at Write, before the stream is
                    // closed.
                    sw.AutoFlush = true;
                    sw.Write(System.Text.RegularExpressions.Regex.Replace(this.Text, @"((?<!\r)\n)|(\r(?!\n))", "\r\n"));
                    sw = null;
                    stream.Close();
                    stream = null;
                }
                else
                    this.SaveFile(info.FullName);

                info = null;
            }

            dlg.Dispose();
            dlg = null;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // m_richTextBox
            // 
            this.BackColor = System.Drawing.SystemColors.Window;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.CausesValidation = false;
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "m_richTextBox";
            this.ReadOnly = true;
            this.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.ForcedVertical;
            this.Size = new System.Drawing.Size(482, 309);
            this.TabIndex = 1;
            this.Text = "";
            this.WordWrap = false;
            this.ResumeLayout(false);
        }

        #region methods to optionally support a context menu
        public bool bContextMenuEnabled
        {
            get { return enableContextMenu; }
            set { enableContextMenu = value; }
        }
        /// <summary>
        /// The menu opens at the click point only when enabled and the right button is pressed; the
        /// base handler runs in every case.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (enableContextMenu && e.Button == MouseButtons.Right)
                cms.Show(this, new Point(e.X, e.Y), ToolStripDropDownDirection.BelowLeft);
            base.OnMouseDown(e);
        }
        #endregion


        // Default constructor
        public CRollBox()
            : this(MAX_LINES)
        {
            // Runs after the chained constructor has already set the limit and built the menu.
            this.InitializeComponent();

            this.Font = new Font("Lucida Console", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            AppendText("\n");

        }

        // Alternative constructor --> we indicate how many lines will RollBox show
        public CRollBox(int MaxLines)
        {
            // Example: 200 gives 500, 800 stays 800.
            iMaxLines = (MaxLines > MAX_LINES ? MaxLines : MAX_LINES);
            #region setup context menu
            cms = new ContextMenuStrip();
            cms.Items.Add("&Copy frame content to clipboard", null, new EventHandler(this.CopyToClipboard));
            cms.Items.Add("-");
            cms.Items.Add("&Save frame content to file...", null, new EventHandler(this.SaveToFile));
            #endregion
        }

        // Current Line accessor
        public int CurrLine
        {
            get { return iCurrLine; }
        }

        // Append text with specific attributes
        private void Append(string s, FontStyle st, Color col)
        {
            // An empty selection at the end makes the colour and font below apply only to the
            // appended text; Color.Empty or Regular keep the formatting already there.
            this.Select(TextLength, 0);

            if (col != Color.Empty)
                SelectionColor = col;
            if (st != FontStyle.Regular)
                SelectionFont = new Font(SelectionFont, st);

            AppendText(s);
            this.Invalidate();
        }

        // Trace a specific text in the Richtextbox and if more than max lines
        // deletes about an eighth of the box.
        private void Trace(string s, FontStyle st, Color col)
        {
            // Trimming runs once the line count reaches iMaxLines.
            if (this.Lines.Length >= iMaxLines)
            {
                int iHowMany;
                int i = 0;
                // Number of extra paragraph breaks to skip; with 500 lines it is 62.
                iHowMany = this.Lines.Length >> 3; // no deben ser mult de 8 asi sarpa en el par
                int j, k;
                string rtf = Rtf;
                j = rtf.IndexOf(pattern);
                // j is the first paragraph break and k starts at the second, so with 62 skips k
                // ends on the 64th break.
                k = rtf.IndexOf(pattern, j + pattern.Length);
                for (; i < iHowMany; i++)
                    k = rtf.IndexOf(pattern, k + pattern.Length);
                // Cuts from the first break up to the one at k, keeping the RTF header before j
                // and the break at k; assigning Rtf reloads the whole content.
                Rtf = rtf.Remove(j, k - j);
            }

            this.Select(TextLength, 0);

            if (col != Color.Empty)
                SelectionColor = col;
            if (st != FontStyle.Regular)
                SelectionFont = new Font(SelectionFont, st);

            AppendText(s + "\n");
            // Queues a scroll to the bottom; ScrollToCaret below also brings the appended text
            // into view.
            User32DLLImports.PostMessage(Handle, WM_VSCROLL, SB_BOTTOM, 0);
            iCurrLine++;
            this.ScrollToCaret();
            this.Invalidate();
        }

        // User32.dll System internal calls
        internal class User32DLLImports
        {
            [DllImport("user32.dll", EntryPoint = "SendMessage")]
            public static extern int SendMessage(IntPtr hwnd, int iMsg, int iParam, int lParam);

            [DllImport("user32.dll", EntryPoint = "PostMessage")]
            public static extern int PostMessage(IntPtr hwnd, int iMsg, int iParam, int lParam);

            [DllImport("user32.dll", EntryPoint = "ScrollWindow")]
            public static extern int ScrollWindow(IntPtr hWnd, int XAmount, int YAmount, IntPtr pRect, IntPtr pClipRect);
        }

        public void Write(string s, FontStyle st, Color col)
        {
            Append(s, st, col);
        }

        public void WriteLine(string s, FontStyle st, Color col)
        {
            Trace(s, st, col);
        }

        public void Clear()
        {
            // Empties the text; iCurrLine and iMaxLines keep their values.
            this.ResetText();
        }
    }
}
