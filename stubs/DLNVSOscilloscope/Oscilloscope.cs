// Stands in for DLNVSOscilloscope, another Genius add-on (the device's line oscilloscope), as a
// plain stand-in: the manager COscMngrClass hands out the process's one COscilloscopeClass, and
// the add-on "DLNVSOscilloscope.AddOnControl", created by the host on request, takes its settings
// from its Argument and lets the user set the X range (cursors) that get_RangeX0/X1 then report.
// It draws no signal and does not talk to the device.
// Choice: the Argument is "Key=Value" pairs separated by ';' (the keys the NVSSetup add-on writes:
// Cursor1, Cursor2, Period, AfPos, LUTEntry, LUTOverride, Exposure, ZoomFactor, DigitalGain,
// AnalogGain, Acquismode); unknown keys are ignored. OK keeps the range (LastError csOscErrNoError),
// Cancel sets csOscErrCancelled.
namespace DLNVSOscilloscope
{
    using System;
    using System.Drawing;
    using System.Globalization;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    public enum ConnectionStatusEnum
    {
        csOscConnectionStatusNotConnected = 0,
        csOscConnectionStatusConnected = 1,
        csOscConnectionStatusError = 2,
        csOscConnectionStatusWaitForReply = 3,
        csOscConnectionStatusReplyReceived = 4,
    }

    public enum AcquisitionModes
    {
        csOscCalibrateSumHideCalib = 0,
        csOscCalibrateSumShowCalib = 1,
        csOscOverlappedViews = 2,
    }

    public enum LUTOverrideEnum
    {
        csLUTNoOverride = 0,
        csLUTRampOverride = 1,
        csLUTImageLUTOverride = 2,
    }

    public enum OscilloscopeErrorsEnum
    {
        csOscErrNoError = 0,
        csOscErrCancelled = 1,
    }

    /// <summary>Hands out the one oscilloscope of the process.</summary>
    public class COscMngrClass
    {
        internal static COscilloscopeClass Instance;

        public object GetSingleInstance(ConfigManager.ConfigServer ConfigServer, bool Reserved)
        {
            return Current;
        }

        public void RemoveInstance()
        {
            Instance = null;
        }

        internal static COscilloscopeClass Current
        {
            get { return Instance ?? (Instance = new COscilloscopeClass()); }
        }
    }

    /// <summary>The oscilloscope's settings, as its add-on last left them.</summary>
    public class COscilloscopeClass
    {
        internal int X0 = 1, X1 = 4095;
        internal double Zoom = 1.0;

        public ConnectionStatusEnum ConnectionStatus { get; internal set; }
        public OscilloscopeErrorsEnum LastError { get; internal set; }
        public int AFPos { get; internal set; }
        public AcquisitionModes AcquisitionMode { get; internal set; }
        public int AnalogGain { get; internal set; }
        public double DigitalGain { get; internal set; }
        public LUTOverrideEnum LUTOverride { get; internal set; }
        public int LookUpTableEntry { get; internal set; }
        public int Period { get; internal set; }
        public int ExposurePeriodRate { get; internal set; }

        public int get_RangeX0(int Index) { return X0; }
        public int get_RangeX1(int Index) { return X1; }
        public double get_RangeZoom(int Index) { return Zoom; }

        /// <summary>Drops the link to the device; true when it was up.</summary>
        public bool Disconnect()
        {
            bool wasConnected = ConnectionStatus == ConnectionStatusEnum.csOscConnectionStatusConnected;
            ConnectionStatus = ConnectionStatusEnum.csOscConnectionStatusNotConnected;
            return wasConnected;
        }

        /// <summary>Takes the settings of an add-on Argument (see the top of this file).</summary>
        internal void Apply(string argument)
        {
            foreach (string pair in (argument ?? string.Empty).Split(';'))
            {
                int eq = pair.IndexOf('=');
                if (eq < 0)
                    continue;
                string key = pair.Substring(0, eq).Trim(), value = pair.Substring(eq + 1).Trim();
                int i;
                double d;
                bool isInt = int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i);
                bool isNum = double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out d);
                switch (key.ToLowerInvariant())
                {
                    case "cursor1": if (isInt) X0 = i; break;
                    case "cursor2": if (isInt) X1 = i; break;
                    case "period": if (isInt) Period = i; break;
                    case "afpos": if (isInt) AFPos = i; break;
                    case "lutentry": if (isInt) LookUpTableEntry = i; break;
                    case "exposure": if (isInt) ExposurePeriodRate = i; break;
                    case "analoggain": if (isInt) AnalogGain = i; break;
                    case "digitalgain": if (isNum) DigitalGain = d; break;
                    case "zoomfactor": Zoom = isNum ? d : 1.0; break;
                    case "acquismode": if (isInt && i >= 0 && i <= 2) AcquisitionMode = (AcquisitionModes)i; break;
                    case "lutoverride":
                        LUTOverride = value.ToUpperInvariant().Contains("RAMP") ? LUTOverrideEnum.csLUTRampOverride
                            : value.ToUpperInvariant().Contains("OFF") ? LUTOverrideEnum.csLUTNoOverride : LUTOverrideEnum.csLUTImageLUTOverride;
                        break;
                }
            }
        }
    }

    /// <summary>The oscilloscope add-on: the settings it was given and the X range to set.</summary>
    [ProgId("DLNVSOscilloscope.AddOnControl")]
    public class AddOnControl : UserControl, DLAddOn.AddOn, DLAddOn.IAddOnGUI
    {
        private DLAddOn.IAddOnMonitor monitor;
        private readonly Label settings = new Label { Location = new Point(12, 40), Size = new Size(400, 90) };
        private readonly NumericUpDown x0 = new NumericUpDown { Name = "X0", Minimum = 0, Maximum = 4095, Location = new Point(60, 140), Width = 80 };
        private readonly NumericUpDown x1 = new NumericUpDown { Name = "X1", Minimum = 0, Maximum = 4095, Location = new Point(220, 140), Width = 80 };
        private readonly Button ok = new Button { Name = "OK", Text = "OK", Location = new Point(230, 190) };
        private readonly Button cancel = new Button { Name = "Cancel", Text = "Cancel", Location = new Point(320, 190) };

        public AddOnControl()
        {
            Size = MinimumSize = new Size(420, 230);
            Controls.Add(new Label { Text = "Oscilloscope: set the X range (cursors) for the step", Location = new Point(12, 12), AutoSize = true });
            Controls.Add(settings);
            Controls.Add(new Label { Text = "X0:", Location = new Point(12, 143), AutoSize = true });
            Controls.Add(x0);
            Controls.Add(new Label { Text = "X1:", Location = new Point(170, 143), AutoSize = true });
            Controls.Add(x1);
            Controls.Add(ok);
            Controls.Add(cancel);
            ok.Click += (s, e) => Close(true);
            cancel.Click += (s, e) => Close(false);
        }

        public string Argument { get; set; }
        public short CurrentClusterIndex { get; set; }
        public short CurrentDeviceIndex { get; set; }
        public bool Modal { get; set; }

        public void Register(DLAddOn.AddOnMonitor cb)
        {
            monitor = cb;
            COscilloscopeClass scope = COscMngrClass.Current;
            scope.Apply(Argument);
            scope.LastError = OscilloscopeErrorsEnum.csOscErrNoError;
            scope.ConnectionStatus = ConnectionStatusEnum.csOscConnectionStatusConnected;
        }

        public void Unregister()
        {
            monitor = null;
        }

        public void Activate()
        {
            COscilloscopeClass scope = COscMngrClass.Current;
            settings.Text = string.Format(CultureInfo.InvariantCulture,
                "Device {0}/{1}\nPeriod {2}, exposure {3}, AF position {4}\nLUT entry {5} ({6}), analog gain {7}, digital gain {8:0.00}\nAcquisition {9}, zoom {10}",
                CurrentClusterIndex, CurrentDeviceIndex, scope.Period, scope.ExposurePeriodRate, scope.AFPos,
                scope.LookUpTableEntry, scope.LUTOverride, scope.AnalogGain, scope.DigitalGain, scope.AcquisitionMode, scope.Zoom);
            x0.Value = Math.Max(x0.Minimum, Math.Min(x0.Maximum, scope.X0));
            x1.Value = Math.Max(x1.Minimum, Math.Min(x1.Maximum, scope.X1));
            if (monitor != null)
                monitor.TitlebarChange("Oscilloscope");
        }

        public void GetMinSize(ref float MinWidth, ref float MinHeight)
        {
            MinWidth = MinimumSize.Width;
            MinHeight = MinimumSize.Height;
        }

        public bool RequestUnload()
        {
            return true;
        }

        private void Close(bool keep)
        {
            COscilloscopeClass scope = COscMngrClass.Current;
            if (keep)
            {
                scope.X0 = (int)x0.Value;
                scope.X1 = (int)x1.Value;
            }
            scope.LastError = keep ? OscilloscopeErrorsEnum.csOscErrNoError : OscilloscopeErrorsEnum.csOscErrCancelled;
            if (monitor != null)
                monitor.FormUnload();
        }
    }
}
