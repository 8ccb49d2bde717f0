using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NVSSetup.Tests
{
    /// <summary>
    /// The Genius host (stubs/Genius) in a window, hosting the NVSSetup add-on against the device
    /// stand-in, which plays one of the example scripts of stubs/Device/scripts on a free port.
    /// </summary>
    sealed class Rig : IDisposable
    {
        static readonly string Dir = AppDomain.CurrentDomain.BaseDirectory;
        readonly StringWriter deviceLog = new StringWriter();
        readonly Form main = new Form { Size = new Size(900, 700) };
        public readonly Device.DeviceServer Dev;
        public readonly GeniusHost.AddOnHost Host;
        public readonly List<string> HostLog = new List<string>();
        public readonly List<string> Captions = new List<string>();
        public NVSAddOn.AddOnControl AddOn;

        public Rig(string script)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Dev = new Device.DeviceServer(Device.Script.Parse(File.ReadAllLines(Path.Combine(Dir, "scripts", script))), IPAddress.Loopback, port, deviceLog);
            Dev.Start();
            ConfigServer.CConfigManagerClass.DeviceHost = "127.0.0.1";
            ConfigServer.CConfigManagerClass.DevicePort = port;
            var area = new Panel { Dock = DockStyle.Fill };
            main.Controls.Add(area);
            main.Show();
            Host = new GeniusHost.AddOnHost(area, new[] { Dir }, HostLog.Add);
            Host.CaptionChanged += Captions.Add;
            // Message boxes the add-on shows are noted (caption) and closed, as a user would.
            boxes.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.GetType().Name == "MessageBoxForm").ToList())
                {
                    Messages.Add(box.Text);
                    box.Close();
                }
            };
            boxes.Start();
        }

        readonly System.Windows.Forms.Timer boxes = new System.Windows.Forms.Timer { Interval = 100 };
        public readonly List<string> Messages = new List<string>();

        /// <summary>Opens the add-on as Genius does and waits until it is connected to the device.</summary>
        public void Open()
        {
            AddOn = (NVSAddOn.AddOnControl)Host.Open("NVSAddOn.AddOnControl", 0, 0, "", false).Instance;
            Until(() => Combo.Enabled);
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        public ComboBox Combo { get { return Find<ComboBox>(AddOn, "m_ProcedureComboBox"); } }

        /// <summary>A button of the add-on's own (welcome) window.</summary>
        public Button Welcome(string name) { return Find<Button>(AddOn, name); }

        /// <summary>A control of the processing window.</summary>
        public T Proc<T>(string name) where T : Control { return Find<T>(AddOn.theProcessingForm, name); }

        public void Click(string button) { Proc<Button>(button).PerformClick(); }

        public string Roll { get { return Proc<RichTextBox>("m_ctlRollBox").Text; } }

        /// <summary>Whether the device has received this line.</summary>
        public bool Received(string line)
        {
            lock (deviceLog)
                return deviceLog.ToString().Contains("<- " + line + Environment.NewLine);
        }

        /// <summary>Fails, showing what the device saw, unless it has received these lines.</summary>
        public void AssertReceived(params string[] lines)
        {
            lock (deviceLog)
                foreach (string line in lines)
                    Assert.True(Received(line), "not received: " + line + "; device:\n" + deviceLog);
        }

        public bool DeviceLogHas(string text)
        {
            lock (deviceLog)
                return deviceLog.ToString().Contains(text);
        }

        /// <summary>Keeps the windows running until cond holds; fails after ms.</summary>
        public void Until(Func<bool> cond, int ms = 15000)
        {
            var watch = Stopwatch.StartNew();
            while (!cond())
            {
                if (watch.ElapsedMilliseconds > ms)
                    lock (deviceLog)
                        Assert.True(false, "timed out; message boxes: " + string.Join(" | ", Messages) + (AddOn != null && AddOn.theProcessingForm != null && !AddOn.theProcessingForm.IsDisposed ? "; roll: " + Roll + "; buttons: " + string.Join(",", new[] { "Button1", "Button2", "Button3", "Button4" }.Select(b => Proc<Button>(b).Text + (Proc<Button>(b).Enabled ? "+" : "-"))) : "") + "; device:\n" + deviceLog);
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>Acts on the next window that matches, once it is shown (also inside a modal loop).</summary>
        public static void WhenShown(Func<Form, bool> match, Action<Form> act)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && match(f));
                if (form == null)
                    return;
                timer.Dispose();
                act(form);
            };
            timer.Start();
        }

        public void Dispose()
        {
            boxes.Dispose();
            if (Host.Current != null)
                Host.Unload(Host.Current);
            main.Dispose();
            Dev.Stop();
        }
    }
}
