using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace SELLANEX.Tests
{
    /// <summary>
    /// The stand-ins the console's Genius jobs (backup, camera replacement) run against, in a
    /// fresh folder: the decoding service playing the given scenario lines (backup path, key
    /// folder and log added here) and the Genius script object's device folder.
    /// </summary>
    sealed class GeniusStandIns
    {
        public readonly string Dir, Devices, Backup, Key, Log;
        public readonly CoreService Svc;

        public GeniusStandIns(string scenario)
        {
            Dir = Path.Combine(Path.GetTempPath(), "sellanex-genius-" + Guid.NewGuid().ToString("N"));
            Devices = Path.Combine(Dir, "devices");
            Backup = Path.Combine(Dir, "Backup");
            Key = Path.Combine(Dir, "key");
            Log = Path.Combine(Dir, "service.log");
            Directory.CreateDirectory(Devices);
            Directory.CreateDirectory(Key);
            string file = Path.Combine(Dir, "scenario.txt");
            File.WriteAllText(file, scenario + "\nbackup-path " + Backup + "\nkey-folder " + Key + "\nlog " + Log + "\n");
            Environment.SetEnvironmentVariable("DECODER_SCENARIO", file);
            Environment.SetEnvironmentVariable("GENIUS_DEVICES", Devices);
            Svc = CoreService.Instance(null);
            Svc.IDecoderService = new DecoderServiceLib.ServiceObjectClass();
            Svc.Status = CoreService.TServiceStatus.Idle;
        }

        /// <summary>Sets a key of the console's settings, adding it when missing.</summary>
        public static void Store(string key, string value)
        {
            try
            {
                TestConfig.Settings.Update(key, value);
            }
            catch (ArgumentOutOfRangeException)
            {
                TestConfig.Settings.Add(key, value);
            }
        }

        public static string Stored(string key)
        {
            return TestConfig.Settings.Item(key).Value;
        }

        public string DeviceFile(string address, int port)
        {
            return Path.Combine(Devices, address + "_" + port + ".cfg");
        }

        /// <summary>
        /// The console's main window as its Load leaves it for these jobs: the service, its slaves
        /// and controller, and the camera-restore object.
        /// </summary>
        public static SELLANEXMain Console(CoreService svc)
        {
            SELLANEXMain main = new SELLANEXMain(TestConfig.FileName, false);
            typeof(SELLANEXMain).GetField("svc", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(main, svc);
            int n = svc.GetAvailableSlaves();
            main.SlaveName = new string[n];
            main.SlaveAddr = new string[n];
            main.ScannerName = main.ScannerAddr = new string[0];
            string controller, address;
            svc.GetSlavesInformation(main.SlaveName, main.SlaveAddr, main.ScannerName, main.ScannerAddr, out controller, out address);
            main.ControllerName = controller;
            main.ControllerAddr = address;
            typeof(SELLANEXMain).GetField("CameraRestore", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(main,
                new TCameraRestore(main, svc, TestConfig.Settings, main.SlaveName, main.SlaveAddr, SELLANEXMain.CameraGeniusSoket));
            return main;
        }
    }

    /// <summary>
    /// Answers the forms the code under test opens (modal boxes on any thread, non-modal
    /// messages) until disposed: each visible form goes, on its own thread, to the answer,
    /// which returns true once it has dealt with it; Seen then gets its caption and text. As for
    /// the operator, a form that another's modal loop disabled is not answered. After half a
    /// minute every form is cancelled and seen as "(no answer)", so a failing test does not hang.
    /// </summary>
    sealed class Answers : IDisposable
    {
        public readonly List<string> Seen = new List<string>();
        private readonly Func<Form, bool> answer;
        private readonly HashSet<Form> done = new HashSet<Form>();
        private readonly DateTime deadline = DateTime.Now.AddSeconds(30);
        private static readonly MethodInfo IsEnabled = typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUI")
            .GetMethod("IsEnabled", BindingFlags.Static | BindingFlags.NonPublic);
        private volatile bool stop;

        public Answers(Func<Form, bool> answer)
        {
            this.answer = answer;
            new Thread(Poll) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            stop = true;
        }

        public string[] Captions
        {
            get { lock (Seen) return Seen.Select(s => s.Substring(0, s.IndexOf(':'))).ToArray(); }
        }

        private void Poll()
        {
            while (!stop)
            {
                Form[] open;
                lock (Application.OpenForms)
                    open = Application.OpenForms.Cast<Form>().ToArray();
                foreach (Form f in open.Where(f => !done.Contains(f) && f.IsHandleCreated && f.Visible))
                {
                    try
                    {
                        IAsyncResult r = f.BeginInvoke(new Func<bool>(() => f.Visible && Answer(f)));
                        if (r.AsyncWaitHandle.WaitOne(5000) && (bool)f.EndInvoke(r))
                            done.Add(f);
                    }
                    catch (Exception)
                    {
                        // closed meanwhile
                    }
                }
                Thread.Sleep(50);
            }
        }

        private bool Answer(Form f)
        {
            string text = Describe(f);
            if (DateTime.Now > deadline)
            {
                Press(f, DialogResult.Cancel);
                text = "(no answer) " + text;
            }
            else if (!(bool)IsEnabled.Invoke(null, new object[] { f.Handle }) || !answer(f))
                return false;
            lock (Seen)
                Seen.Add(text);
            return true;
        }

        /// <summary>"caption: text", the text being a message box's message or the form's texts.</summary>
        private static string Describe(Form f)
        {
            FieldInfo message = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            return f.Text + ": " + (message != null ? (string)message.GetValue(f)
                : string.Join(" ", Descendants(f).Where(c => c is Label || c is TextBoxBase).Select(c => c.Text)));
        }

        public static IEnumerable<Control> Descendants(Control c)
        {
            return c.Controls.Cast<Control>().SelectMany(d => new[] { d }.Concat(Descendants(d)));
        }

        public static T Find<T>(Form f, string name) where T : Control
        {
            return (T)f.Controls.Find(name, true).Single();
        }

        public static bool IsMessage(Form f)
        {
            return f is MessageForm || f.GetType().Name == "MessageBoxForm";
        }

        /// <summary>Pumps this thread's messages until that many forms have been answered.</summary>
        public void WaitFor(int count)
        {
            for (DateTime end = DateTime.Now.AddSeconds(30); Seen.Count < count && DateTime.Now < end; Thread.Sleep(20))
                Application.DoEvents();
        }

        /// <summary>Closes a dialog with the result, or a non-modal form.</summary>
        public static bool Press(Form f, DialogResult result)
        {
            if (f.Modal)
                f.DialogResult = result;
            else
                f.Close();
            return true;
        }
    }
}
