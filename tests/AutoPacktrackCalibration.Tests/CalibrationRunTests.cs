/*
 * Drives the calibration add-on end to end. The constructor starts a scripted device server on a
 * free loopback port and points the configuration client at that port. It then shows a host form
 * and registers and docks the add-on in it. Each test sets the argument and activates the add-on,
 * then polls with Until, which pumps the Windows message loop so UI work can run. Results are read
 * back from the processing form's controls and from the server's log of received lines. Dispose
 * unloads the add-on unless a test already closed it, then disposes the form and stops the server.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using AutoPacktrackCalibration;
using Xunit;

namespace AutoPacktrackCalibration.Tests
{
    /// <summary>
    /// A1 as the Genius host stand-in joins the add-on (indexes, argument, Register with the host's
    /// monitor, docked, Activate), against the configuration-server and device stand-ins playing
    /// stubs/Device/scripts/A1-calibration.txt.
    /// </summary>
    public class CalibrationRunTests : IDisposable
    {
        private readonly StringWriter deviceLog = new StringWriter();
        private readonly Device.DeviceServer device;
        private readonly Form genius = new Form();
        private readonly GeniusHost.AddOnHost host;
        private readonly GeniusHost.HostedAddOn hosted;

        public CalibrationRunTests()
        {
            // Binding to port 0 lets the operating system pick a free port. The port is read back
            // and the listener released so the device server can listen on it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // The script is read from the test output directory, so it must sit next to the
            // assembly. Every line the server receives goes into deviceLog, which Received
            // searches.
            device = new Device.DeviceServer(Device.Script.Parse(File.ReadAllLines(
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "A1-calibration.txt"))), IPAddress.Loopback, port, deviceLog);
            device.Start();
            // This is a static member, so there is one value for the whole process. It must hold
            // the server's port before the add-on is activated.
            ConfigServer.CConfigManagerClass.DevicePort = port;

            Panel container = new Panel { Dock = DockStyle.Fill };
            genius.Controls.Add(container);
            genius.Show();
            host = new GeniusHost.AddOnHost(container, new string[0]);

            AddOnControl addOn = new AddOnControl();
            // The same add-on object fills every role slot, since it is the add-on, its GUI and
            // its control at once.
            hosted = new GeniusHost.HostedAddOn { ProgId = "AutoPacktrackCalibration.AddOnControl", Instance = addOn, AddOn = addOn, Gui = addOn, Control = addOn };
            // The monitor joins this host to this hosted entry and is what Register receives, so
            // the add-on's callbacks reach this host.
            hosted.Monitor = new GeniusHost.Monitor(host, hosted);
            addOn.CurrentClusterIndex = 0;
            addOn.CurrentDeviceIndex = 0;
            addOn.Register(hosted.Monitor);
            addOn.Dock = DockStyle.Fill;
            container.Controls.Add(addOn);
        }

        /// <summary>
        /// Argument is set before Activate because the run starts from it. For example,
        /// "1,0,35,20,1200,2,0" reaches the device as StartProc,Calibration,1,0,35,20,1200,2,0.
        /// </summary>
        private void Start(string argument)
        {
            AddOnControl addOn = (AddOnControl)hosted.AddOn;
            addOn.Argument = argument;
            addOn.Activate();
        }

        public void Dispose()
        {
            // Tests that end the session themselves leave hosted.Closed set, so it is not unloaded
            // twice.
            if (!hosted.Closed)
                host.Unload(hosted);
            genius.Dispose();
            device.Stop();
        }

        /// <summary>
        /// Checks the condition every 10 ms and calls Application.DoEvents each turn so queued
        /// window messages are handled. Fails the test once 20 seconds have gone by.
        /// </summary>
        private static void Until(Func<bool> condition)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(sw.ElapsedMilliseconds < 20000, "timed out");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        private ProcessingForm Form
        {
            // Null while no processing form is open. SingleOrDefault throws if more than one is
            // open.
            get { return Application.OpenForms.OfType<ProcessingForm>().SingleOrDefault(); }
        }

        private Control Find(string name)
        {
            // Reading Controls on a null Form throws, so callers look up controls only after
            // waiting for the form to appear.
            return FormUtils.GetControlFromCollection(Form.Controls, name);
        }

        private string Roll
        {
            get { return Find("m_ctlRollBox").Text; }
        }

        private int Received(string line)
        {
            // Counts log lines that end in "<- " followed by the exact command, after trimming a
            // trailing carriage return. Received("Cancel") therefore does not count "<- StopProc",
            // and the arrow stops "<- XCancel" from matching.
            return deviceLog.ToString().Split('\n').Count(l => l.TrimEnd().EndsWith("<- " + line));
        }

        /// <summary>
        /// Clicks Button40 (Next) and waits for the roll box text, since the click returns before
        /// the device has answered.
        /// </summary>
        private void Next(string expectedInRoll)
        {
            ((Button)Find("Button40")).PerformClick();
            Until(() => Roll.Contains(expectedInRoll));
        }

        [Fact]
        public void CalibrationRunsThroughEachStepToCancel()
        {
            Start("1,0,35,20,1200,2,0");
            // Waiting until GetCurrStep has been received once makes sure the start exchange is
            // over before any counts are asserted.
            Until(() => Form != null && Form.Visible && Roll.Contains("Step 1 of 4") && Received("GetCurrStep") == 1);
            Assert.Equal(1, Received("StartProc,Calibration,1,0,35,20,1200,2,0"));
            Assert.Contains("photocell distance 1200mm", Roll);

            Next("Step 2 of 4");
            // Step 2 of 4 gives 25 and step 3 gives 50, so progress here is (step - 1) × 25 and
            // reaches 100 only when the run completes.
            Assert.Equal(25, Form.ProcessingProgress);
            Next("No parcel seen");                  // KO: the step is refused, Next may be sent again
            Next("Step 3 of 4");
            Assert.Equal(50, Form.ProcessingProgress);

            ((Button)Find("Button40")).PerformClick();
            ((Button)Find("Button40")).PerformClick();    // held back while the step is pending
            Until(() => Roll.Contains("Step 4 of 4"));
            // Four ExecStep commands arrive: one for step 1, one for the refused try, one for its
            // retry and one for the first of the two quick clicks. The second quick click sends
            // nothing.
            Assert.Equal(4, Received("ExecStep"));

            Next("Calibration done: X offset -12mm");
            Until(() => Find("Button41").Text == "Cancel");   // Stop became Cancel
            Assert.Equal(100, Form.ProcessingProgress);
            Assert.Equal("OK", Form.sMaxiBig);
            Assert.Equal("Calibration done", Form.sMaxiSmall);
            // Once the run is finished, Next stays disabled, so no further step can be requested.
            Assert.False(Find("Button40").Enabled);

            ProcessingForm form = Form;
            ((Button)Find("Button41")).PerformClick();
            // Cancel on a finished run sends Cancel once, and the device log records the
            // connection closing.
            Until(() => hosted.Closed && Received("Cancel") == 1 && deviceLog.ToString().Contains("closed"));
            // Once the host marks the entry closed, both the processing form and the add-on
            // control are disposed.
            Assert.True(form.IsDisposed);
            Assert.True(hosted.Control.IsDisposed);
        }

        [Fact]
        public void StopMidwayThenClosingTheFormEndsTheSession()
        {
            Start("1,0,35,20,1200,2,0");
            Until(() => Form != null && Form.Visible && Roll.Contains("Step 1 of 4"));
            Next("Step 2 of 4");
            ((Button)Find("Button41")).PerformClick();
            // Stop leaves Button41 as Cancel, the same as at the end of a full run.
            Until(() => Roll.Contains("Calibration stopped") && Find("Button41").Text == "Cancel");
            Assert.Equal(1, Received("StopProc"));
            Assert.False(Find("Button40").Enabled);

            ProcessingForm form = Form;
            // Closing the form directly must still send Cancel and end the session, as the button
            // does.
            form.Close();
            Until(() => hosted.Closed && deviceLog.ToString().Contains("closed"));
            Assert.True(form.IsDisposed);
            Assert.Equal(1, Received("Cancel"));
        }

        [Fact]
        public void AFormWithoutAnOwnerClosesOnCancel()
        {
            // With a null first argument the form has no add-on behind it. Closing must still
            // dispose it.
            ProcessingForm form = new ProcessingForm(null, "Calibration");
            form.Show();
            LabelledButton cancel = (LabelledButton)FormUtils.GetControlFromCollection(form.Controls, "Button41");
            // The button is put into its Cancel role by hand, as a finished run leaves it.
            cancel.Functionality = LabelledButton.BtnFunctionality.Cancel;
            cancel.Enabled = true;
            form.Close();
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void AnArgumentThatIsNotSevenIntegersStartsNothing()
        {
            StringWriter log = new StringWriter();
            // WriteLine is added to the host's Log event so the host's messages can be searched.
            host.Log += log.WriteLine;
            // 99999999999 is above Int32.MaxValue (2147483647), so the fifth field does not parse
            // and the argument does not count as seven integers.
            Start("1,0,35,20,99999999999,2,0");
            Until(() => log.ToString().Contains("Calibration not started: the argument must hold seven integers"));
            // The argument is refused without sending StartProc and without logging a protocol
            // error.
            Assert.DoesNotContain("StartProc", deviceLog.ToString());
            Assert.DoesNotContain("protocol error", log.ToString());
        }
    }
}
