// Part of the Genius stand-in (see Program.cs): its main window.
namespace GeniusHost
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    public class MainForm : Form
    {
        private readonly string title;
        private readonly Panel addOnPanel = new Panel { Dock = DockStyle.Fill, BorderStyle = BorderStyle.Fixed3D, AutoScroll = true };
        private readonly TextBox logPane = new TextBox { Name = "Log", Dock = DockStyle.Bottom, Height = 140, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, WordWrap = false, Font = new Font(FontFamily.GenericMonospace, 8.25f) };
        private readonly StatusBar status = new StatusBar();
        private readonly string openProgId, openArgument;

        public AddOnHost Host { get; private set; }

        public MainForm(string node, string port, string transport, string role, string[] addOnFolders, string openProgId, string openArgument)
        {
            this.openProgId = openProgId;
            this.openArgument = openArgument;
            title = string.Format("Genius - {0}:{1}", node ?? "(no node)", port ?? "(no port)");
            WriteLog(string.Format("Genius started: node {0}, port {1}, login {2}", node, port, string.IsNullOrEmpty(role) ? "none" : role));
            Text = title;
            ClientSize = new Size(760, 700);

            var info = new Label
            {
                Name = "Info",
                Dock = DockStyle.Top,
                Height = 40,
                Padding = new Padding(6, 4, 6, 4),
                Text = string.Format("Node: {0}    Port: {1}    Transport: {2}\nLogin: {3}",
                    node ?? "(not set)", port ?? "(not set)", transport == "1" ? "TCP/IP (1)" : (transport ?? "(not set)"),
                    string.IsNullOrEmpty(role) ? "none (user)" : role),
            };
            Controls.Add(addOnPanel);
            Controls.Add(new Splitter { Dock = DockStyle.Bottom });
            Controls.Add(logPane);
            Controls.Add(info);
            Controls.Add(status);

            Host = new AddOnHost(addOnPanel, addOnFolders, WriteLog);
            Host.CaptionChanged += c => Text = string.IsNullOrEmpty(c) ? title : c + " - " + title;
            Host.StatusChanged += s => status.Text = s;
            ConfigServer.CConfigManagerClass.Synchronized += (device, mib, text) => BeginInvoke((Action)(() =>
                WriteLog(text == null
                    ? string.Format("Configuration of device {0}: MIB {1} not read (no answer)", device, mib)
                    : string.Format("Configuration of device {0} re-read: MIB {1} = {2}", device, mib, text))));

            var addOns = new MenuItem("&Add-ons");
            foreach (string progId in Host.ProgIds)
            {
                string p = progId;
                addOns.MenuItems.Add(p, (s, e) => Host.Open(p, 0, 0, string.Empty, false));
            }
            addOns.MenuItems.Add("-");
            addOns.MenuItems.Add("&Open with argument...", (s, e) => OpenWithArgument());
            addOns.MenuItems.Add("&Close add-on", (s, e) => { if (Host.Current != null) Host.Unload(Host.Current); });
            Menu = new MainMenu(new[] { new MenuItem("&File", new[] { new MenuItem("E&xit", (s, e) => Close()) }), addOns });
        }

        private void WriteLog(string line)
        {
            logPane.AppendText(DateTime.Now.ToString("HH:mm:ss ") + line + Environment.NewLine);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (!string.IsNullOrEmpty(openProgId))
                Host.Open(openProgId, 0, 0, openArgument, false);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (Host.Current != null && !Host.Unload(Host.Current))
                e.Cancel = true;
            base.OnFormClosing(e);
        }

        private void OpenWithArgument()
        {
            using (var dlg = new Form { Text = "Open add-on", ClientSize = new Size(420, 110), FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent, MinimizeBox = false, MaximizeBox = false })
            {
                var progIds = new ComboBox { Name = "ProgId", Location = new Point(90, 10), Width = 320, DropDownStyle = ComboBoxStyle.DropDownList };
                foreach (string p in Host.ProgIds)
                    progIds.Items.Add(p);
                if (progIds.Items.Count > 0)
                    progIds.SelectedIndex = 0;
                var argument = new TextBox { Name = "Argument", Location = new Point(90, 42), Width = 320 };
                var ok = new Button { Text = "OK", Location = new Point(250, 76), DialogResult = DialogResult.OK };
                var cancel = new Button { Text = "Cancel", Location = new Point(335, 76), DialogResult = DialogResult.Cancel };
                dlg.Controls.AddRange(new Control[] { new Label { Text = "ProgId:", Location = new Point(10, 13), AutoSize = true }, progIds,
                    new Label { Text = "Argument:", Location = new Point(10, 45), AutoSize = true }, argument, ok, cancel });
                dlg.AcceptButton = ok;
                dlg.CancelButton = cancel;
                if (dlg.ShowDialog(this) == DialogResult.OK && progIds.SelectedItem != null)
                    Host.Open((string)progIds.SelectedItem, 0, 0, argument.Text, false);
            }
        }
    }
}
