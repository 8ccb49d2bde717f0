/*
 * Runs the console as the program does, with Application.Run on its own STA thread, against a
 * decoder scenario file, and reaches its windows through Invoke and reflection on private members.
 * ConsoleJobsTests share one running console through an xUnit collection fixture, so each test
 * toggles back the windows it opened and stops processing it started. ConsoleLifeTests start a
 * console per test because they exit, restart or shut it down. Singleton state in CoreService and
 * Settings is cleared before and after every console, and watchdogs launched by test consoles are
 * ended afterwards. Message boxes are answered by background tasks that find them among the open
 * forms.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using ListViewEmbeddedControls;
using UserControls;
using Xunit;
using static SELLANEX.Tests.ConsoleJobsTests;
using static SELLANEX.Tests.ConsoleRun;

namespace SELLANEX.Tests
{
    /// <summary>The console as the program runs it (Application.Run on its own thread) with the service stand-in.</summary>
    sealed class ConsoleRun : IDisposable
    {
        public static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
        public static readonly string Dir = Path.Combine(Bin, "console-tests");
        public static readonly string Log = Path.Combine(Dir, "DecoderService.log");
        /// <summary>
        /// On Linux this Windows-style name is not a rooted path, so Path.Combine places a file of
        /// that literal name inside Bin.
        /// </summary>
        public static readonly string Key = Path.Combine(Bin, "C:\\ayfthgt.txt");   // the Genius key as Mono names it
        /// <summary>
        /// The title is read from the console's private static field, so Dispose waits for exactly
        /// the window title the console uses.
        /// </summary>
        public static readonly string Title = (string)typeof(SELLANEXMain).GetField("SELLANEXWndName", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        /// <summary>
        /// Watchdog processes already running before any test console; EndWatchdogs leaves these
        /// alone.
        /// </summary>
        static readonly int[] s_Watchdogs;
        /// <summary>
        /// The console whose UI-thread exceptions the static ThreadException handler collects; null
        /// between consoles.
        /// </summary>
        static ConsoleRun s_Current;
        /// <summary>
        /// One counter for config and scenario files, so every file made during the run has its own
        /// name.
        /// </summary>
        static int s_Files;

        public readonly string Config;
        public readonly Thread Ui;
        /// <summary>
        /// Collects exceptions thrown out of the UI thread's construction or Run and those reported
        /// through Application.ThreadException.
        /// </summary>
        public readonly List<Exception> Errors = new List<Exception>();
        public SELLANEXMain Main { get; private set; }
        public CoreService Svc { get { return Get<CoreService>(Main, "svc"); } }

        /// <summary>
        /// Runs once before the first console: it records the watchdogs already running and adds
        /// the single ThreadException handler, which then follows s_Current.
        /// </summary>
        static ConsoleRun()
        {
            Directory.CreateDirectory(Dir);
            s_Watchdogs = Processes("DecoderWd.exe");
            Application.ThreadException += (s, e) => { if (s_Current != null) s_Current.Errors.Add(e.Exception); };
        }

        /// <summary>Starts the console on config (made empty when null) and the scenario file.</summary>
        public ConsoleRun(string config = null, string scenario = null)
        {
            // Clears the singletons a previous console left, so this console creates its service
            // and settings afresh.
            Reset();
            Config = config ?? NewConfig();
            // The scenario goes through the environment and is set before the UI thread creates
            // the console.
            Environment.SetEnvironmentVariable("DECODER_SCENARIO", scenario ?? Scenario());
            Directory.SetCurrentDirectory(Bin);
            s_Current = this;
            // loaded is set by Load or, if construction or Run throws, by finally, so the wait
            // below ends either way and Errors carries the cause into the message.
            ManualResetEventSlim loaded = new ManualResetEventSlim();
            Ui = new Thread(() =>
            {
                try
                {
                    Main = new SELLANEXMain(Config, false);
                    Main.Load += delegate { loaded.Set(); };
                    Application.Run(Main);
                }
                catch (Exception e) { Errors.Add(e); }
                finally { loaded.Set(); }
            });
            // WinForms needs an STA thread; IsBackground keeps a hung console from holding the
            // test process open.
            Ui.SetApartmentState(ApartmentState.STA);
            Ui.IsBackground = true;
            Ui.Start();
            Assert.True(loaded.Wait(60000), "the console did not start " + string.Join("; ", Errors));
            // The first status tick looks for a replaced camera, stopping processing meanwhile.
            WaitFor(() => { try { return !Ui.IsAlive || Main == null || Do(() => !Get<bool>(Main, "CameraRestoreToBeDone")); } catch (InvalidOperationException) { return true; } });
        }

        public static string NewConfig()
        {
            string f = Path.Combine(Dir, "config" + (++s_Files) + ".xml");
            // A minimal configuration with an empty sellanex section.
            File.WriteAllText(f, "<?xml version='1.0' encoding='utf-8'?><configuration><sellanex></sellanex></configuration>");
            return f;
        }

        /// <summary>The example scenario without its timed lines, quicker, with its files in Dir, and the given lines last.</summary>
        public static string Scenario(params string[] lines)
        {
            string f = Path.Combine(Bin, "console-tests-" + (++s_Files) + ".txt");
            // Timed "at " lines are dropped; the appended lines set quick timings and point the
            // log, statistics log, backup path and key folder into Dir, where the tests read and
            // clean them.
            IEnumerable<string> example = File.ReadAllLines(Path.Combine(Bin, "example-scenario.txt")).Where(l => !l.StartsWith("at "));
            File.WriteAllLines(f, example.Concat(new[] {
                "timing 0.3 start 0.2 stop 0.2 acquire 0.5 restart 600", "statistics Enabled short 1 long 5",
                "log " + Log, "statistics-log " + Path.Combine(Dir, "statistics.log"),
                "backup-path " + Path.Combine(Dir, "Backup"), "key-folder " + Path.Combine(Dir, "key") }).Concat(lines));
            return f;
        }

        static void Reset()
        {
            const BindingFlags bf = BindingFlags.Static | BindingFlags.NonPublic;
            // These private statics are set by reflection: the service instance is dropped, its
            // status goes back to Disconnected, and the settings instance is dropped.
            typeof(CoreService).GetField("inst", bf).SetValue(null, null);
            typeof(CoreService).GetField("sts", bf).SetValue(null, CoreService.TServiceStatus.Disconnected);
            typeof(Settings).GetField("instance", bf).SetValue(null, null);
        }

        /// <summary>
        /// Invoke runs the action on the UI thread and blocks until it ends; an exception thrown
        /// there comes back to the caller.
        /// </summary>
        public void Do(Action a) { Main.Invoke(a); }
        public T Do<T>(Func<T> f) { return (T)Main.Invoke(f); }
        public void Click(MenuItem m) { Do(() => m.PerformClick()); }
        /// <summary>
        /// BeginInvoke returns at once, needed when the click opens a modal window that would
        /// otherwise keep Invoke from returning.
        /// </summary>
        public void ClickLater(MenuItem m) { Main.BeginInvoke((Action)(() => m.PerformClick())); }
        public void Click(ToolBarButton b) { Do(() => ToolbarClick(b)); }
        public void ClickLater(ToolBarButton b) { Main.BeginInvoke((Action)(() => ToolbarClick(b))); }

        /// <summary>What a click on a toolbar button does: a toggle button changes state, then the toolbar tells.</summary>
        static void ToolbarClick(ToolBarButton b)
        {
            // A toggle button's Pushed is flipped first as a real click would do, then the
            // toolbar's OnButtonClick is raised by reflection so its ButtonClick handlers run.
            if (b.Style == ToolBarButtonStyle.ToggleButton)
                b.Pushed = !b.Pushed;
            typeof(ToolBar).GetMethod("OnButtonClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(b.Parent, new object[] { new ToolBarButtonClickEventArgs(b) });
        }

        /// <summary>
        /// Polls the status text through Invoke every 50 ms for up to 20 s.
        /// </summary>
        public bool WaitStatus(string text) { return WaitFor(() => Do(() => Main.StatusMessage) == text); }

        public string Text(Control c) { return Do(() => Get<RichTextBox>(c, "m_richTextBox").Text); }

        public void Dispose()
        {
            // Closing through BeginInvoke ends Application.Run on the UI thread; an
            // InvalidOperationException means the window handle is already gone.
            if (Ui.IsAlive)
            {
                try { Main.BeginInvoke((Action)Main.Close); } catch (InvalidOperationException) { }
                Ui.Join(30000);
            }
            // Reset again so the next console finds no leftover singletons.
            Reset();
            s_Current = null;
            Environment.SetEnvironmentVariable("DECODER_SCENARIO", null);
            // Mono sends the window's destruction to the X server with its next request.
            Assert.True(WaitFor(() => { Application.DoEvents(); return SELLANEXMain.FindWindow_DLLImport(null, Title) == IntPtr.Zero; }, 10000), "the console's window stays");
        }

        /// <summary>
        /// Walks up the base types because reflection does not return a base class's private fields
        /// from the derived type; at each level a field is tried before a property, and
        /// MissingMemberException follows if none matches.
        /// </summary>
        public static T Get<T>(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null)
                    return (T)f.GetValue(o);
                PropertyInfo p = t.GetProperty(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (p != null)
                    return (T)p.GetValue(o);
            }
            throw new MissingMemberException(o.GetType().Name, name);
        }

        public static object Call(object o, string name, params object[] args)
        {
            // The method is found by name alone, so the name must not be overloaded on that type.
            return o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
        }

        /// <summary>
        /// Returns false instead of failing on time-out, so callers wrap it in Assert.True; the
        /// condition is checked before any sleep, so one already true costs no wait.
        /// </summary>
        public static bool WaitFor(Func<bool> done, int ms = 20000)
        {
            Stopwatch w = Stopwatch.StartNew();
            while (!done())
            {
                if (w.ElapsedMilliseconds > ms)
                    return false;
                Thread.Sleep(50);
            }
            return true;
        }

        public static Form FindForm(Func<Form, bool> match, int ms = 20000)
        {
            Form found = null;
            WaitFor(() =>
            {
                // OpenForms may change while enumerated from this thread; the
                // InvalidOperationException that causes just means trying again on the next poll.
                try { found = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !f.IsDisposed && f.IsHandleCreated && f.Visible && match(f)); }
                catch (InvalidOperationException) { }
                return found != null;
            }, ms);
            return found;
        }

        /// <summary>Answers the next message box with this caption with that button, then waits for it to close.</summary>
        public static Task Press(string caption, string button)
        {
            // Runs on its own task so the test can start it before the click that shows the box;
            // S1 and S9 start it first.
            return Task.Run(() =>
            {
                Form box = FindForm(f => f.Text == caption && f.GetType().Name == "MessageBoxForm", 30000);
                Assert.NotNull(box);
                // The click runs on the box's own thread; '&' mnemonic marks are removed so "Yes"
                // also matches "&Yes".
                box.BeginInvoke((Action)(() => box.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == button).PerformClick()));
                Assert.True(WaitFor(() => box.IsDisposed || !box.Visible));
            });
        }

        /// <summary>Ids of the processes whose command line and environment hold these.</summary>
        public static int[] Processes(string name, string env = "")
        {
            // Each /proc entry whose name starts with a digit is a process; its command line and
            // environment are matched by substring, the empty env matches any, and entries that
            // vanish or cannot be read are skipped.
            return Directory.GetDirectories("/proc").Where(d => char.IsDigit(Path.GetFileName(d)[0])).Where(d =>
            {
                try { return File.ReadAllText(d + "/cmdline").Contains(name) && File.ReadAllText(d + "/environ").Contains(env); }
                catch (SystemException) { return false; }
            }).Select(d => int.Parse(Path.GetFileName(d))).ToArray();
        }

        [DllImport("libc")]
        public static extern int kill(int pid, int sig);

        /// <summary>Ends (SIGTERM, so it drops its semaphore) the watchdogs the tests' consoles launched.</summary>
        public static void EndWatchdogs()
        {
            // Only watchdogs whose environment holds Bin and that were not running at start are
            // ended.
            foreach (int id in Processes("DecoderWd.exe", Bin).Except(s_Watchdogs))
                kill(id, 15);
        }

        public static bool WatchdogUp()
        {
            // The watchdog is up when its named semaphore can be opened; the handle is closed
            // again at once.
            IntPtr h = CoreService.OpenSemaphore(2, false, "DecoderWd.exe");
            bool up = h != IntPtr.Zero;
            CoreService.CloseHandle(ref h);
            return up;
        }
    }

    public sealed class SharedConsole : IDisposable
    {
        /// <summary>
        /// Created once for the whole collection; Dispose closes the console and ends its watchdogs
        /// after the last test.
        /// </summary>
        internal readonly ConsoleRun Run = new ConsoleRun();
        public void Dispose() { Run.Dispose(); EndWatchdogs(); }
    }

    /// <summary>
    /// Tests in this collection run one after another and share the one SharedConsole.
    /// </summary>
    [CollectionDefinition("Console")]
    public class ConsoleCollection : ICollectionFixture<SharedConsole> { }

    /// <summary>The console's jobs on one running console.</summary>
    [Collection("Console")]
    public class ConsoleJobsTests
    {
        readonly ConsoleRun c;
        public ConsoleJobsTests(SharedConsole s) { c = s.Run; }

        [Fact]
        public void S2_StartAndStopFromTheMenuAndTheToolbar()
        {
            SELLANEXMain m = c.Main;
            // Flag order: start and stop enabled, start and stop pushed, Start, Acquire and Stop
            // menu items enabled, settings enabled; e.g. "TTTFFFTF" while processing leaves only
            // the Stop menu item and no settings.
            Func<string> state = () => c.Do(() => Flags(m.btnStart.Enabled, m.btnStop.Enabled, m.btnStart.Pushed, m.btnStop.Pushed,
                m.menuStartProcessing.Enabled, m.menuAcquireFrame.Enabled, m.menuStopProcessing.Enabled, m.btnSettings.Enabled));
            c.Click(m.menuStartProcessing);
            Assert.True(c.WaitStatus("Processing"));
            Assert.Equal("TTTFFFTF", state());
            StatusBarPanel time = Get<StatusBarPanel>(m, "PanelTime");
            // Waits until the elapsed time has moved past zero seconds but is still below ten.
            Assert.True(WaitFor(() => c.Do(() => time.Text).StartsWith("Elapsed Time: 00:00:0") && !c.Do(() => time.Text).EndsWith("00")));
            c.Click(m.btnStop);
            Assert.True(c.WaitStatus("Stopped"));
            Assert.Equal("TTFTTTFT", state());
            c.Click(m.btnStart);
            Assert.True(c.WaitStatus("Processing"));
            c.Click(m.menuStopProcessing);
            Assert.True(c.WaitStatus("Stopped"));
            // hours are not wrapped
            c.Do(() => { m.iSecondsSinceProcessStart = 90125; Call(m, "timerElapsed_Tick", m, EventArgs.Empty); });
            Assert.Equal("Elapsed Time: 25:02:05", c.Do(() => time.Text));
        }

        /// <summary>
        /// Turns flags into a string of T and F so a whole state compares in one assert.
        /// </summary>
        internal static string Flags(params bool[] f) { return new string(f.Select(b => b ? 'T' : 'F').ToArray()); }
        internal static ToolBarButton Btn(SELLANEXMain m, string name) { return Get<ToolBarButton>(m, name); }
        static string Speed(SensorsControl s) { return Get<TextBox>(s, "m_txtSpeed").Text; }

        [Fact]
        public void S3_AcquiredFrameShowsInTheImageViewWithZoomAndARegionHistogram()
        {
            // Acquiring shows a modal abort window, so the click is only queued.
            c.ClickLater(c.Main.menuAcquireFrame);
            Assert.NotNull(FindForm(f => f.Text == "AcquiringFrame Abort", 10000));
            ImgView view = (ImgView)FindForm(f => f is ImgView);
            Assert.NotNull(view);
            try
            {
                Assert.True(c.WaitStatus("Stopped"));
                ToolBar bar = Get<ToolBar>(view, "m_toolbar");
                Action<string> button = name => view.Invoke((Action)(() => Call(view, "m_toolbar_ButtonClick", bar,
                    new ToolBarButtonClickEventArgs(Get<ToolBarButton>(view, name)))));
                Assert.Equal(0, view.Zoom);                 // the 192 x 128 buffer fits: 1:1
                button("toolBarButtonZoomIn");
                Assert.Equal(-1, view.Zoom);
                button("toolBarButtonZoomPan");
                Assert.Equal(0, view.Zoom);

                // Drag over the bars (buffer x 60..130, y 46..74) of the image centred in the panel.
                int left = (int)view.Invoke((Func<int>)(() => (view.DstArea.Width - Get<Bitmap>(view, "m_Bmp").Width) / 2));
                view.Invoke((Action)(() =>
                {
                    Call(view, "ImgView_panel_MouseDown", view, new MouseEventArgs(MouseButtons.Left, 1, left + 60, 46, 0));
                    Call(view, "ImgView_panel_MouseMove", view, new MouseEventArgs(MouseButtons.Left, 1, left + 130, 74, 0));
                    Call(view, "ImgView_panel_MouseUp", view, new MouseEventArgs(MouseButtons.Left, 1, left + 130, 74, 0));
                }));
                Assert.Equal("Selection area on real image: (W=70 x H=28) pixels", view.Invoke((Func<string>)(() => view.Message)));
                // Queued so the call returns while the histogram window opens, letting FindForm
                // look for it.
                view.BeginInvoke((Action)(() => button("toolBarButtonComputeHistograms")));
                Histograms h = (Histograms)FindForm(f => f is Histograms);
                Assert.NotNull(h);
                Assert.True(Get<int>(h, "iMinGrayLevel") < 20);      // black bars
                Assert.True(Get<int>(h, "iMaxGrayLevel") > 230);     // white spaces
                h.Invoke((Action)h.Close);

                // Zooming in on a selection goes about its centre, as the wheel goes about the cursor.
                Func<Point> sourceOrigin = () => (Point)view.Invoke((Func<Point>)(() => Get<Point>(view, "PtSrc0")));
                // Goes back to fit and zooms in twice, returning the source origin, so each
                // measurement starts from the same view.
                Func<Point> threeToOne = () =>
                {
                    button("toolBarButtonZoomPan"); button("toolBarButtonZoomIn"); button("toolBarButtonZoomIn");
                    return sourceOrigin();
                };
                Size panel = (Size)view.Invoke((Func<Size>)(() => Get<Panel>(view, "panel").Size));
                // A point right and below the centre, rounded down to a multiple of 3; e.g. a 600
                // x 400 panel gives (345, 228).
                Point at = new Point((panel.Width / 2 + 45) / 3 * 3, (panel.Height / 2 + 30) / 3 * 3);
                Point origin = threeToOne();
                // One wheel notch (delta 120) zooms about the cursor at that point; its origin is
                // kept to compare with the selection zoom.
                view.Invoke((Action)(() => Call(view, "ImgView_MouseWheel", view, new MouseEventArgs(MouseButtons.None, 0, at.X, at.Y, 120))));
                Point wheeled = sourceOrigin();
                // The same sequence gives the same origin, so the wheel and selection zooms start
                // alike.
                Assert.Equal(origin, threeToOne());
                view.Invoke((Action)(() =>
                {
                    // A 60 x 60 selection centred on the wheel point.
                    Call(view, "ImgView_panel_MouseDown", view, new MouseEventArgs(MouseButtons.Left, 1, at.X - 30, at.Y - 30, 0));
                    Call(view, "ImgView_panel_MouseMove", view, new MouseEventArgs(MouseButtons.Left, 1, at.X + 30, at.Y + 30, 0));
                    Call(view, "ImgView_panel_MouseUp", view, new MouseEventArgs(MouseButtons.Left, 1, at.X + 30, at.Y + 30, 0));
                }));
                button("toolBarButtonZoomIn");
                Assert.Equal(-3, view.Zoom);
                // Zooming on the selection gives the same source origin as the wheel at its
                // centre.
                Assert.Equal(wheeled, sourceOrigin());
            }
            finally
            {
                // Closed even on failure, keeping the shared console clean for the next test.
                view.Invoke((Action)view.Close);
            }
        }

        [Fact]
        public void S4_DecodeResultsShowPackagesAndCodesAndAreClearedFromMenuAndToolbar()
        {
            SELLANEXMain m = c.Main;
            c.Click(m.menuWindowsDecodeResult);
            try
            {
                c.Click(m.btnStart);
                // The regex needs the first package's header, dimensions and two codes, any lines
                // after, then the not-singulated package; package numbers may be any three digits.
                Assert.True(WaitFor(() => Regex.IsMatch(c.Text(m.m_ChildPkgResults),
                    @"Package \d{3}: H:320 Rx adv\.:12 ------\n400x300x320\n  11: 0123456789012\n  01: 8001234567895\n(.*\n)*Package \d{3}: H:200 Rx adv\.:11 ------\nNOT SINGULATED ------\n")));
                c.Click(m.btnStop);
                Assert.True(c.WaitStatus("Stopped"));
                RichTextBox box = Get<RichTextBox>(m.m_ChildPkgResults, "m_richTextBox");
                // Selects the text and reads its colour; ToArgb is compared because Color equality
                // also compares names, not only values.
                Func<string, Color> colour = s => c.Do(() => { box.Select(box.Text.IndexOf(s), s.Length); return box.SelectionColor; });
                Assert.Equal(SymbologyColor.Color('C').ToArgb(), colour("0123456789012").ToArgb());
                Assert.Equal(SymbologyColor.Color('d').ToArgb(), colour("DATAMATRIX-0042").ToArgb());
                Assert.Equal(Color.Red.ToArgb(), colour("NOT SINGULATED").ToArgb());

                c.Click(Get<MenuItem>(m, "menuItemClearDecodeResultsWin"));
                Assert.Equal("", c.Text(m.m_ChildPkgResults));
                // A line is traced so the toolbar clear has something to clear.
                c.Do(() => m.m_ChildPkgResults.Trace("line", Color.White));
                c.Click(Get<ToolBarButton>(m, "btnClearPkgResults"));
                Assert.Equal("", c.Text(m.m_ChildPkgResults));
            }
            finally
            {
                // Toggles the window back off for the next test.
                c.Click(m.menuWindowsDecodeResult);
            }
        }

        [Fact]
        public void S5_ActiveSlaveWindowsFollowTheChosenSlaveAndHideWhenIdle()
        {
            SELLANEXMain m = c.Main;
            c.Click(Btn(m, "btnSlaveResults"));
            c.Click(m.btnSlaveConveyor);
            c.Click(m.btnSlaveSymbol);
            c.Click(m.btnStart);
            // Waits until all three slave windows show data from the Top slave and the conveyor
            // status shows its scan rate and speed.
            Assert.True(WaitFor(() => c.Text(m.m_SlFrameResults).Contains("Read:002 ------\n  0123456789012\n  8001234567895")
                && c.Do(() => Get<int[]>(m.m_SlConveyorView, "m_ConvPositions") != null && Get<Bitmap>(m.m_SlSymbolView, "bmpImage") != null
                    && Get<StatusBar>(m.m_SlConveyorView, "statusBar").Panels[0].Text == "Scan/s=500 m/s=2.00")));
            Assert.DoesNotContain("PARCEL-7731", c.Text(m.m_SlFrameResults));   // read by Side only

            ContextMenu slaves = Get<ContextMenu>(m, "m_contextMenuSlaveIds");
            // Choosing the second entry switches the listening slave to 1 and retitles the three
            // windows for Side.
            c.Click(slaves.MenuItems[1]);
            Assert.Equal(1, c.Do(() => c.Svc.CurrListeningSlaveId));
            Assert.Equal("Side Frame Results|Side Conveyor View|Side Symbol View", c.Do(() => m.m_SlFrameResults.Text + "|" + m.m_SlConveyorView.Text + "|" + m.m_SlSymbolView.Text));
            Assert.Equal("FT", c.Do(() => Flags(Get<MenuItem>(m, "menuWindowsCurrActiveSlave").MenuItems[0].Checked, slaves.MenuItems[1].Checked)));
            Assert.True(WaitFor(() => c.Text(m.m_SlFrameResults).Contains("PARCEL-7731")));
            c.Click(m.btnStop);
            Assert.True(c.WaitStatus("Stopped"));

            // The status timer arms the idle time-out while the mouse stays still; it then hides them.
            var idle = Get<System.Windows.Forms.Timer>(m, "SlaveWinTOutTimer");
            Assert.True(WaitFor(() => c.Do(() => idle.Enabled)));
            // The interval is shortened only after the timer is armed, so the hiding comes quickly
            // instead of after the configured time-out.
            c.Do(() => idle.Interval = 100);
            Assert.True(WaitFor(() => c.Do(() => !m.m_SlFrameResults.Visible && !m.m_SlConveyorView.Visible && !m.m_SlSymbolView.Visible)));
            // Hiding also releases the toolbar buttons and unchecks the menu items.
            Assert.Equal("FFFFFF", c.Do(() => Flags(Btn(m, "btnSlaveResults").Pushed, m.btnSlaveConveyor.Pushed, m.btnSlaveSymbol.Pushed,
                m.menuWindowsSlFrameResults.Checked, m.menuWindowsSlConveyorView.Checked, m.menuWindowsSlSymbolView.Checked)));
            // Top is chosen again for the next test; the windows stay hidden.
            c.Click(slaves.MenuItems[0]);
        }

        [Fact]
        public void S6_StatusInformationShowsEachSlaveTheSensorsAndTheMessages()
        {
            SELLANEXMain m = c.Main;
            c.Click(m.btnStatus);
            try
            {
                c.Click(m.btnStart);
                DecoderControl[] dc = c.Do(() => m.m_ChildStatus.Controls.OfType<DecoderControl>().ToArray());
                SensorsControl sensors = c.Do(() => m.m_ChildStatus.Controls.OfType<SensorsControl>().Single());
                // Waits for the sensor values played by the scenario: speed, triggering and a
                // package sequence number.
                Assert.True(WaitFor(() => c.Do(() => Speed(sensors) == "2000" && sensors.Triggering && sensors.PkgSqc > 0)));
                // Name, decoding load and total load for each slave.
                Assert.Equal("Top 35 50|Side 40 60", c.Do(() => string.Join("|", dc.Select(d => d.SlaveName + " " + d.DecProcessingLoad + " " + d.TotProcessingLoad))));
                Assert.Contains("Master: all slaves connected", c.Do(() => m.m_ChildStatus.Controls.OfType<TextBox>().Single().Text));
                c.Click(m.btnStop);
                Assert.True(c.WaitStatus("Stopped"));
                Assert.True(WaitFor(() => c.Do(() => !sensors.Triggering && Speed(sensors) == "0")));
            }
            finally
            {
                c.Click(m.btnStatus);
            }
        }

        [Fact]
        public void S7_StatisticsCountWhatWasPlayedAgainstTheirReferences()
        {
            SELLANEXMain m = c.Main;
            c.Click(m.btnStatistics);
            try
            {
                CountersListViewEx counters = Get<CountersListViewEx>(m.m_ChildStatistics, "lvCounters");
                Func<int, int, string> cell = (row, col) => c.Do(() => counters.Items[row].SubItems[col].Text);
                c.Click(m.btnStart);
                // Row 0 is Packages, column 1 its count.
                Assert.True(WaitFor(() => int.Parse(cell(0, 1)) >= 4));     // Packages
                c.Click(m.btnStop);
                Assert.True(c.WaitStatus("Stopped"));
                // After stopping, the counters settle until Packages equals Read plus NoRead.
                Assert.True(WaitFor(() => cell(0, 1) == c.Do(() => (int.Parse(cell(1, 1)) + int.Parse(cell(2, 1))).ToString())));   // Read + NoRead
                Assert.Equal("Packages|Read|NoRead|MultiRead|NotSingulated|Codes|TopReads|SideReads",
                    c.Do(() => string.Join("|", counters.Items.Cast<ListViewItem>().Select(i => i.Text))));
                float read = float.Parse(cell(1, 1)), packages = float.Parse(cell(0, 1));
                // The expected percentage is formatted with "F" in the current culture, so the
                // window's text must use the same format.
                Assert.Equal((100 * read / packages).ToString("F"), cell(1, 3));
                Assert.Equal(3, c.Do(() => Get<ListView>(m.m_ChildStatistics, "lvGauges").Items.Count));   // Speed, Height, CodesPerPackage
            }
            finally
            {
                c.Click(m.btnStatistics);
            }
        }

        [Fact]
        public void S8_ResetsEmptyTheLogsAndTheStatistics()
        {
            SELLANEXMain m = c.Main;
            string statLog = Path.Combine(Dir, "statistics.log");
            // 15 is the length of "a line to reset".
            c.Do(() => c.Svc.LogWrite("S8", "a line to reset", 15));
            Assert.Contains("a line to reset", File.ReadAllText(Log));
            c.Click(Get<MenuItem>(m, "menuResetLogFiles"));
            Assert.DoesNotContain("a line to reset", File.ReadAllText(Log));

            // At least three statistics lines must be written first, so emptying the log shows.
            Assert.True(WaitFor(() => File.ReadAllLines(statLog).Length >= 3));
            c.Click(Get<MenuItem>(m, "menuResetStatisticsLog"));
            Assert.True(File.ReadAllLines(statLog).Length <= 1);

            c.Click(m.btnStatistics);
            try
            {
                CountersListViewEx counters = Get<CountersListViewEx>(m.m_ChildStatistics, "lvCounters");
                c.Click(m.btnStart);
                // The counter must be non-zero first, so its reset to "0" shows.
                Assert.True(WaitFor(() => c.Do(() => counters.Items[0].SubItems[1].Text) != "0"));
                c.Click(m.btnStop);
                Assert.True(c.WaitStatus("Stopped"));
                c.Click(Get<MenuItem>(m, "menuResetStatistics"));
                Assert.True(WaitFor(() => c.Do(() => counters.Items[0].SubItems[1].Text) == "0"));
            }
            finally
            {
                c.Click(m.btnStatistics);
            }
        }

        [Fact]
        public void S14_SettingsDialogSetsTheBackgroundAndTheSlaveWindowTimeOut()
        {
            SELLANEXMain m = c.Main;
            string picture = Path.Combine(Dir, "background.bmp");
            new Bitmap(40, 30).Save(picture);
            c.ClickLater(m.btnSettings);
            SettingsDlg dlg = (SettingsDlg)FindForm(f => f is SettingsDlg);
            Assert.NotNull(dlg);
            dlg.Invoke((Action)(() =>
            {
                // The saved value is the list index 0, while the dialog's SlaveWinTOut becomes
                // 300000 ms, which is 5 minutes.
                Get<ComboBox>(dlg, "SlaveWinCloseComboBox").SelectedIndex = 0;   // after 5 minutes
                Get<TextBox>(dlg, "m_BkgImgFileName").Text = picture;
                Get<Button>(dlg, "n_btnOK").PerformClick();
            }));
            Assert.True(WaitFor(() => !dlg.Visible));
            Assert.True(WaitFor(() => c.Do(() => m.BackgroundImage != null)));
            Assert.Equal(300000, c.Do(() => m.m_SettingDlg.SlaveWinTOut));
            string config = File.ReadAllText(c.Config);
            Assert.Contains("key=\"SlaveWinTOut\" value=\"0\"", config);
            // The background file's path is saved under the LogFileName key.
            Assert.Contains("key=\"LogFileName\" value=\"" + picture + "\"", config);
        }

        [Fact]
        public void S15_AboutShowsAndHidesAndHelpNeedsAManual()
        {
            SELLANEXMain m = c.Main;
            GenericSplash about = Get<GenericSplash>(m, "m_ChildAbout");
            c.Click(Get<MenuItem>(m, "menuHelpAbout"));
            // Waits for the fade-in to reach full opacity.
            Assert.True(WaitFor(() => c.Do(() => about.Visible && about.Opacity >= 1)));
            c.Do(() => Get<Button>(about, "m_OkBtn").PerformClick());
            Assert.True(WaitFor(() => c.Do(() => !about.Visible)));

            // No manual beside the tests: Help Index is off and F1 opens nothing.
            Assert.False(c.Do(() => Get<MenuItem>(m, "menuItem10").Enabled));
            // The key handler is called directly with F1.
            c.Do(() => Call(m, "SELLANEXMain_KeyDown", m, new KeyEventArgs(Keys.F1)));
            Assert.Null(c.Do(() => Get<Process>(m, "HelpViewerProcess")));
        }
    }

    /// <summary>The console's jobs that start, end or restart it: a console each.</summary>
    public class ConsoleLifeTests : IDisposable
    {
        /// <summary>
        /// Each test's console may launch a watchdog; the key file a test made is removed too.
        /// </summary>
        public void Dispose()
        {
            EndWatchdogs();
            File.Delete(Key);
        }

        [Fact]
        public void S1_StartsWithTheWatchdogTheMasterAndADefaultConfigAndRefusesASecondStart()
        {
            // The config is removed so the console warns and writes a default one; the answer task
            // starts before the console so the warning is answered when it shows.
            string config = Path.Combine(Dir, "missing.xml");
            File.Delete(config);
            Task warned = Press("File Not Found Warning", "OK");
            using (ConsoleRun c = new ConsoleRun(config))
            {
                Assert.True(warned.Wait(30000));
                Assert.Contains("<sellanex>", File.ReadAllText(config));
                Assert.True(WatchdogUp());
                SELLANEXMain m = c.Main;
                Assert.Equal("Stopped", c.Do(() => m.StatusMessage));
                // The version text comes from the decoder scenario.
                Assert.Equal("\r\nLinux node 5.10.0 / decoding service 3.2.1 (stand-in)\r\n\r\nDLPROT 2.4.0\r\n\r\nGUI gateway 1.7.0",
                    c.Do(() => Get<GenericSplash>(m, "m_ChildAbout").Message));
                // Nodes from the scenario, with "-" entries as separators.
                Assert.Equal("Decoding System...|-|Top camera...|Side camera...|-|Controller...",
                    c.Do(() => string.Join("|", m.menuRunGeniusOnNode.MenuItems.Cast<MenuItem>().Select(i => i.Text))));
                // In both slave menus the first slave is checked and the second not.
                foreach (string menu in new[] { "m_contextMenuSlaveIds", "menuWindowsCurrActiveSlave" })
                    Assert.Equal("Top+|Side-", c.Do(() => string.Join("|", Get<Menu>(m, menu).MenuItems.Cast<MenuItem>().Select(i => i.Text + (i.Checked ? "+" : "-")))));

                // A second start finds this window by its title and ends at once.
                using (Process second = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(Bin, "SELLANEX.exe") + "\"") { UseShellExecute = false, WorkingDirectory = Dir }))
                    try
                    {
                        // The second start runs as its own mono process and must exit with code 0
                        // within 30 s; it is killed otherwise.
                        Assert.True(second.WaitForExit(30000));
                        Assert.Equal(0, second.ExitCode);
                    }
                    finally
                    {
                        if (!second.HasExited) second.Kill();
                    }
                Assert.Empty(c.Errors);
            }
        }

        [Fact]
        public void S15_AHelpViewerThatDidNotStartLetsTheConsoleExit()
        {
            // On Linux the backslashes are not separators, so this names one directory of that
            // literal name inside Bin.
            string manuals = Path.Combine(Bin, @"..\Accessories\Manuals\SELLANEX");   // the relative folder as Mono names it
            Directory.CreateDirectory(manuals);
            File.WriteAllText(Path.Combine(manuals, "manual.pdf"), "");
            try
            {
                using (ConsoleRun c = new ConsoleRun())
                {
                    SELLANEXMain m = c.Main;
                    Assert.True(c.Do(() => Get<MenuItem>(m, "menuItem10").Enabled));
                    c.Do(() => Call(m, "SELLANEXMain_KeyDown", m, new KeyEventArgs(Keys.F1)));
                    // The viewer process object is kept though no viewer started; Exit must still
                    // close the console.
                    Assert.NotNull(c.Do(() => Get<Process>(m, "HelpViewerProcess")));   // no viewer here: it did not start
                    c.Click(Get<MenuItem>(m, "menuExit"));
                    Assert.True(c.Ui.Join(30000), "Exit did not close the console");
                    Assert.Empty(c.Errors);
                }
            }
            finally
            {
                Directory.Delete(manuals, true);
            }
        }

        [Fact]
        public void S3_AbortOfAnAcquisitionLeavesTheConsoleUsable()
        {
            // A 30 s acquisition lasts long enough to abort.
            using (ConsoleRun c = new ConsoleRun(null, Scenario("timing 0.3 acquire 30")))
            {
                SELLANEXMain m = c.Main;
                c.Click(m.btnStatus);
                c.ClickLater(m.menuAcquireFrame);
                GenericWindow abort = (GenericWindow)FindForm(f => f.Text == "AcquiringFrame Abort", 10000);
                Assert.NotNull(abort);
                Assert.True(c.WaitStatus("Acquiring image"));
                abort.BeginInvoke((Action)(() => Get<Button>(abort, "m_AbortBtn").PerformClick()));
                Assert.True(c.WaitStatus("Stopped"));
                // The abort window's reference is cleared once the acquisition ends.
                Assert.True(WaitFor(() => c.Do(() => m.acquiringFrameAbort == null)));
                ToolBar bar = Get<ToolBar>(m, "m_toolBar");
                // The main window, the status window and the toolbar are enabled again.
                Assert.Equal("TTT", c.Do(() => Flags(m.Enabled, m.m_ChildStatus.Enabled, bar.Enabled)));
                c.Click(m.menuStartProcessing);
                Assert.True(c.WaitStatus("Processing"));
                c.Click(Get<MenuItem>(m, "menuExit"));
                Assert.True(c.Ui.Join(30000), "Exit did not close the console");
            }
        }

        [Fact]
        public void S9_ShutdownAfterTwoConfirmationsEndsTheServiceAndTheConsole()
        {
            // A key file is written so the shutdown can be seen deleting it.
            File.WriteAllText(Key, "key");
            using (ConsoleRun c = new ConsoleRun())
            {
                // The two warnings are answered in turn; each Press waits until its box has
                // closed, so the second finds the second box.
                Task answers = Task.Run(() =>
                {
                    Press(".:: WARNING ::.", "Yes").Wait();
                    Press(".:: WARNING ::.", "Yes").Wait();
                });
                // Queued, since the warnings are modal.
                c.ClickLater(Btn(c.Main, "btnShutdown"));
                Assert.True(answers.Wait(30000));
                Assert.True(c.Ui.Join(30000), "the program-exit event did not close the console");
                Assert.Contains("System shutdown", File.ReadAllText(Log));
                Assert.False(File.Exists(Key));
                // The configuration saved on the way out includes the window width.
                Assert.Contains("key=\"MainWidth\"", File.ReadAllText(c.Config));
            }
        }

        [Fact]
        public void S11_RestoreIsOfferedOnlyWhenStoppedWithABackup()
        {
            string backup = Path.Combine(Dir, "Backup");
            // No backup folder at start, so restore is not offered.
            if (Directory.Exists(backup)) Directory.Delete(backup, true);
            using (ConsoleRun c = new ConsoleRun())
            {
                SELLANEXMain m = c.Main;
                MenuItem tools = Get<MenuItem>(m, "menuItem3");
                // Raising Tools' popup makes it recompute which items are enabled, then the
                // restore item is read.
                Func<bool> offered = () => c.Do(() => { Call(tools, "OnPopup", EventArgs.Empty); return m.menuSystemRestore.Enabled; });
                Assert.False(offered());
                Directory.CreateDirectory(backup);
                // One empty archive is enough for restore to be offered.
                File.WriteAllText(Path.Combine(backup, "system.zip"), "");
                Assert.True(offered());
                c.Click(m.btnStart);
                Assert.True(c.WaitStatus("Processing"));
                Assert.False(offered());
                c.Click(m.btnStop);
                Assert.True(c.WaitStatus("Stopped"));

                // Restore: the service restarts (its program-exit event), the console waits for it.
                c.Click(m.menuSystemRestore);
                Assert.True(c.WaitStatus("Disconnected"));
                // While disconnected, start, restore and settings stay off.
                Assert.Equal("FFFF", c.Do(() => Flags(m.btnStart.Enabled, m.menuStartProcessing.Enabled, m.menuSystemRestore.Enabled, m.btnSettings.Enabled)));
                Assert.Contains("Program restore", File.ReadAllText(Log));
            }
            Directory.Delete(backup, true);
        }

        [Fact]
        public void S16_LayoutComesBackAfterExitWhichDeletesTheRememberedKey()
        {
            // Its own config, so the saved layout cannot affect other tests.
            string config = NewConfig();
            File.WriteAllText(Key, "key");
            using (ConsoleRun c = new ConsoleRun(config))
            {
                SELLANEXMain m = c.Main;
                c.Click(m.btnDecodeResults);
                c.Click(m.btnStatus);
                // The status window is moved so its location can be checked after the restart.
                c.Do(() => m.m_ChildStatus.Location = new Point(100, 120));
                c.Click(Get<ContextMenu>(m, "m_contextMenuSlaveIds").MenuItems[1]);
                c.Click(Get<MenuItem>(m, "menuExit"));
                Assert.True(c.Ui.Join(30000));
            }
            Assert.False(File.Exists(Key));
            // The column widths saved on exit show the layout was written.
            Assert.Contains("key=\"StatCounter.Col0Width\"", File.ReadAllText(config));
            using (ConsoleRun c = new ConsoleRun(config))
            {
                SELLANEXMain m = c.Main;
                // Decode results and status windows shown with their button and menu set;
                // statistics hidden and its button released.
                Assert.Equal("TTTTFF", c.Do(() => Flags(m.m_ChildPkgResults.Visible, m.btnDecodeResults.Pushed,
                    m.m_ChildStatus.Visible, m.menuWindowsStatusInformation.Checked, m.m_ChildStatistics.Visible, m.btnStatistics.Pushed)));
                Assert.Equal(new Point(100, 120), c.Do(() => m.m_ChildStatus.Location));
                Assert.Equal("Side Conveyor View", c.Do(() => m.m_SlConveyorView.Text));
            }
        }

        [Fact]
        public void S17_TheConsoleRelaunchesItselfWhenTheServiceRestarts()
        {
            string exe = Path.Combine(Bin, "SELLANEX.exe"), before = Path.Combine(Bin, "DecoderGUIConfig.xml");
            int[] running = Processes(exe);
            // A separate process with the config path as argument; the scenario restarts the
            // service after 3 s.
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + exe + "\" \"" + NewConfig() + "\"") { UseShellExecute = false, WorkingDirectory = Bin };
            start.EnvironmentVariables["DECODER_SCENARIO"] = Scenario("timing 0.3 restart 1", "at 3 restart");
            bool hadConfig = File.Exists(before);
            using (Process first = Process.Start(start))
                try
                {
                    // New SELLANEX processes other than the first and those running before the
                    // test.
                    Func<int[]> relaunched = () => Processes(exe).Except(running).Where(id => id != first.Id).ToArray();
                    Assert.True(WaitFor(() => first.HasExited && relaunched().Length > 0, 60000), "no console was relaunched");
                    // A second start would exit at once, so the relaunched console must still be
                    // there 1.5 s later.
                    Thread.Sleep(1500);
                    Assert.NotEmpty(relaunched());      // not refused as a second start
                }
                finally
                {
                    if (!first.HasExited) first.Kill();
                    // Kills every new console with signal 9 until none is left; kill returns 0
                    // while such a process still exists.
                    WaitFor(() => Processes(exe).Except(running).Count(id => kill(id, 9) == 0) == 0, 10000);
                    // Removes the default config the consoles wrote in Bin if there was none
                    // before.
                    if (!hadConfig) File.Delete(before);
                }
        }
    }
}
