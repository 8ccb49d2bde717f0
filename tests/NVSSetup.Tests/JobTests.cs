/*
 * Runs each NVS Setup job through the hosted add-on using Rig. Rig loads the named device script,
 * opens the add-on and gives access to its combo, welcome buttons, processing-form controls, roll
 * text, and host and device logs. Each test picks a job from the combo and waits for the welcome
 * Button2 to be enabled before starting the job. It then steps through by clicking processing-form
 * buttons and checks the commands the device received. Judging by the captions checked, Button2
 * carries Next>, Repeat and Save, and Button4 carries Stop, Cancel and Exit.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace NVSSetup.Tests
{
    /// <summary>The jobs N1-N5, each through the add-on as Genius hosts it, against the device
    /// stand-in playing the job's example script.</summary>
    public class JobTests
    {
        [Fact]
        public void N1_FullAutofocus_OscilloscopeRange_Graph_BigText_SaveAndExit()
        {
            using (var r = new Rig("N1-full-autofocus.txt"))
            {
                r.Open();
                Assert.Contains("NVS Setup", r.Captions);
                // Index 0 is full autofocus. Choosing it sends StartSetupProc and GetCurrStep
                // before the welcome button is enabled.
                r.Combo.SelectedIndex = 0;
                r.Until(() => r.Welcome("Button2").Enabled);
                r.AssertReceived("StartSetupProc,FullAutofocus,1,1", "GetCurrStep");

                r.Welcome("Button2").PerformClick();
                r.Until(() => r.AddOn.theProcessingForm.Visible && r.Roll.Contains("Press Next to scan"));
                r.Click("Button2");
                r.Until(() => r.Roll.Contains("Set the oscilloscope X range"));

                // Sets up a handler for the next shown dialog that has an X0 control: it fills X0
                // and X1 and presses OK. It must be in place before the click that opens the
                // dialog.
                Rig.WhenShown(f => f.Controls.Find("X0", true).Length > 0, dlg =>
                {
                    Rig.Find<NumericUpDown>(dlg, "X0").Value = 300;
                    Rig.Find<NumericUpDown>(dlg, "X1").Value = 3500;
                    Rig.Find<Button>(dlg, "OK").PerformClick();
                });
                r.Click("Button2");
                r.Until(() => r.Roll.Contains("Step 3: result"));
                // The host log shows an add-on opened with the oscilloscope settings as its
                // argument. SetXRange then carries the values typed into the dialog.
                Assert.Contains(r.HostLog, l => l.Contains("argument \"Cursor1=200;Cursor2=3800;Period=400;AfPos=800;Start=true;Colors=on;LUTEntry=3;LUTOverride=$OFF$;Exposure=50;ZoomFactor=$ARRANGE$;DigitalGain=1.50;AnalogGain=2;Acquismode=0\""));
                r.AssertReceived("SetXRange,300,3500");
                Assert.Contains("Oscilloscope X range: 300 .. 3500", r.Roll);
                // The graph holds one series per name, in the order checked here.
                Assert.Equal(new[] { "Contrast", "Fine" }, r.Proc<FPlotLibrary.GraphControl>("m_graphControl").Model.Items.Select(i => i.name));

                r.Click("Button2");
                // Button2 reading Save marks the last step. Clicking it then turns Button4 into
                // Exit and fills the progress bar to 100.
                r.Until(() => r.Proc<Button>("Button2").Text == "Save");
                Assert.Equal("812", r.AddOn.theProcessingForm.sMaxiBig);
                r.Click("Button2");
                r.Until(() => r.Proc<Button>("Button4").Text == "Exit");
                Assert.Equal(100, r.Proc<ProgressBar>("ProcedureProgressBar").Value);
                // The save's reply was awaited: no reply is still expected.
                Assert.Equal(0, typeof(NVSAddOn.AddOnControl).GetField("iPendingEnables", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(r.AddOn));

                r.Click("Button4");
                // Exit leads to the host dropping the add-on and to GetMIB,0 being sent, with the
                // longer 20-second limit.
                r.Until(() => r.Host.Current == null, 20000);
                r.AssertReceived("GetMIB,0");
            }
        }

        [Fact]
        public void N2_StandardAutofocus_RefusedStep_Repeat_DeviceRequestedDisconnect()
        {
            using (var r = new Rig("N2-standard-autofocus.txt"))
            {
                r.Open();
                r.Combo.SelectedIndex = 1;
                r.Until(() => r.Welcome("Button2").Enabled);
                r.AssertReceived("StartSetupProc,InstAutofocus,1,1");
                r.Welcome("Button2").PerformClick();
                r.Until(() => r.AddOn.theProcessingForm.Visible && r.Roll.Contains("Step 1: quick focus"));

                r.Click("Button2");
                // A refused step turns Next into Repeat. Repeating sends SetCurrStep with "same"
                // and 0 and brings Next> back.
                r.Until(() => r.Proc<Button>("Button2").Text == "Repeat");
                Assert.Contains("Focus target not found", r.Roll);
                r.Click("Button2");
                r.Until(() => r.Proc<Button>("Button2").Text == "Next>");
                r.AssertReceived("SetCurrStep, same, 0");
                r.Click("Button2");
                r.Until(() => r.Roll.Contains("Peak at 790mm"));
                r.Click("Button2");
                r.Until(() => r.Proc<Button>("Button2").Text == "Save");
                r.Click("Button2");
                // After the save, the device closes the connection itself, seen as "] closed" in
                // its log, and Exit is still offered.
                r.Until(() => r.Proc<Button>("Button4").Text == "Exit" && r.DeviceLogHas("] closed"));

                r.Click("Button4");
                r.Until(() => r.Host.Current == null, 20000);
                r.AssertReceived("GetMIB,0");
            }
        }

        [Fact]
        public void N3_LightEqualization_PackedOptions_Back_Stop_Cancel()
        {
            using (var r = new Rig("N3-light-equalization.txt"))
            {
                r.Open();
                r.Combo.SelectedIndex = 2;
                r.Until(() => r.Welcome("Button2").Enabled);
                // Light equalization starts with a single numeric option, 15.
                r.AssertReceived("StartSetupProc,LightEq,15");
                r.Welcome("Button2").PerformClick();
                r.Until(() => r.AddOn.theProcessingForm.Visible && r.Roll.Contains("Step 1: acquire"));
                r.Click("Button2");
                r.Until(() => r.Roll.Contains("Profile min 120 max 201") && r.Proc<Button>("Button1").Enabled);
                // Button1 goes back one step and sends SetCurrStep with "previous" and 1. Running
                // step 1 again prints the profile line a second time.
                r.Click("Button1");
                r.Until(() => r.Roll.Contains("Back to step 1"));
                r.AssertReceived("SetCurrStep, previous, 1");
                r.Click("Button2");
                r.Until(() => r.Roll.Split('\n').Count(l => l == "Profile min 120 max 201") == 2 && r.Proc<Button>("Button1").Enabled);
                r.Click("Button2");
                r.Until(() => r.Proc<Button>("Button2").Text == "Save");
                Assert.Equal(new[] { "Profile", "Equalized" }, r.Proc<FPlotLibrary.GraphControl>("m_graphControl").Model.Items.Select(i => i.name));

                // During a run Button4 is Stop. The first click sends SetCurrStep, stop, 0 and
                // turns it into Cancel, and the second click closes the add-on.
                r.Click("Button4");
                r.Until(() => r.Proc<Button>("Button4").Text == "Cancel");
                r.AssertReceived("SetCurrStep, stop, 0");
                r.Click("Button4");
                r.Until(() => r.Host.Current == null);
                Assert.Contains("NVSAddOn.AddOnControl closed", r.HostLog);
            }
        }

        [Fact]
        public void N4_Parallelism_Repeat_WatchdogWhenTheDeviceStopsAnswering()
        {
            using (var r = new Rig("N4-parallelism.txt"))
            {
                r.Open();
                r.Combo.SelectedIndex = 3;
                r.Until(() => r.Welcome("Button2").Enabled);
                r.AssertReceived("StartSetupProc,Parallelism");
                r.Welcome("Button2").PerformClick();
                r.Until(() => r.AddOn.theProcessingForm.Visible && r.Roll.Contains("Step 1: measure"));
                r.Click("Button2");
                // The first measurement shows 0.4 mm in the big text, and Button1 leads to a
                // second one showing 0.1 mm.
                r.Until(() => r.AddOn.theProcessingForm.sMaxiBig == "0.4 mm" && r.Proc<Button>("Button3").Enabled);
                r.Click("Button1");
                r.Until(() => r.AddOn.theProcessingForm.sMaxiBig == "0.1 mm");

                r.Click("Button3");
                // After Button3 the device stops answering. The test waits up to 20 seconds for a
                // communication error and for the add-on's own view to return, with the protocol
                // closed and the combo disabled.
                r.Until(() => r.Messages.Contains("Communication Error") && r.AddOn.Visible, 20000);
                r.AssertReceived("SetCurrStep, next, 1");
                r.AssertReceived("HB");
                Assert.Contains("Protocol closed", Rig.Find<RichTextBox>(r.AddOn, "m_txtBox").Text);
                Assert.False(r.Combo.Enabled);

                // With the connection gone, the welcome Button4 unloads the add-on.
                r.Welcome("Button4").PerformClick();
                r.Until(() => r.Host.Current == null);
            }
        }
        [Fact]
        public void N5_HiddenInterPixelEqualization_CtrlRightDoubleClick_SaveAndExit()
        {
            using (var r = new Rig("N5-interpixel-equalization.txt"))
            {
                r.Open();
                // Four jobs are listed until a Ctrl right double-click at (600, 20) on the add-on
                // adds a fifth, INTERPIXEL.
                Assert.Equal(4, r.Combo.Items.Count);
                XInput.CtrlRightDoubleClick(r.AddOn, 600, 20, Application.DoEvents);
                r.Until(() => r.Combo.Items.Count == 5);
                Assert.Equal("INTERPIXEL", r.Combo.Items[4]);

                r.Combo.SelectedIndex = 4;
                r.Until(() => r.Welcome("Button2").Enabled);
                r.AssertReceived("StartSetupProc,InterPixelEq");
                r.Welcome("Button2").PerformClick();
                // This job starts with Button4 as Stop, so the wait is on its caption rather than
                // on a roll message.
                r.Until(() => r.AddOn.theProcessingForm.Visible && r.Proc<Button>("Button4").Text == "Stop");
                r.Click("Button2");
                r.Until(() => r.Proc<Button>("Button2").Text == "Save");
                Assert.Equal(new[] { "Gain %" }, r.Proc<FPlotLibrary.GraphControl>("m_graphControl").Model.Items.Select(i => i.name));
                r.Click("Button2");
                r.Until(() => r.Proc<Button>("Button4").Text == "Exit");
                r.Click("Button4");
                r.Until(() => r.Host.Current == null, 20000);
                r.AssertReceived("GetMIB,0");
            }
        }
    }
}
