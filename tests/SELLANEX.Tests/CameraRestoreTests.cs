using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace SELLANEX.Tests
{
    /// <summary>S12 Camera fast-replacement: TCameraRestore.</summary>
    public class CameraRestoreTests
    {
        [Fact]
        public void ReplacedCameraIsConfirmedAndGetsTheBackedUpConfiguration()
        {
            // Side's reported A03D99999 differs from the stored A03D12346, so only Side counts as
            // replaced; Top's serial matches.
            GeniusStandIns s = new GeniusStandIns("slave Top 127.0.0.1 A03D12345\nslave Side localhost A03D99999\n");
            string device = s.DeviceFile("localhost", 51237);
            File.WriteAllText(device, "configuration of the old Side camera");
            Directory.CreateDirectory(s.Backup);
            // A real backup of Side's present configuration is made first and the device file then
            // overwritten, so the restore shows when the old content comes back.
            Assert.True(new Genius.ScriptObjectClass { HostAddress = "localhost", IPPort = 51237 }.Backup(Path.Combine(s.Backup, "Side camera backup.zip")));
            File.WriteAllText(device, "factory configuration");
            GeniusStandIns.Store("Camera0.SerialNumber", "A03D12345");
            GeniusStandIns.Store("Camera1.SerialNumber", "A03D12346");

            // Genius is busy at the first try, and the device takes its time over the configuration.
            Environment.SetEnvironmentVariable("GENIUS_BUSY", "1");
            Environment.SetEnvironmentVariable("GENIUS_REPLACE_SECONDS", "3");
            using (SELLANEXMain main = GeniusStandIns.Console(s.Svc))
            using (Answers answers = new Answers(f => Answers.IsMessage(f) && Answers.Press(f, DialogResult.OK)))
            {
                main.menuCameraRestore.PerformClick();
                // Cleared once the click has returned; the replacement has run by then, since its
                // messages are asserted next.
                Environment.SetEnvironmentVariable("GENIUS_REPLACE_SECONDS", null);

                // One question for Side, then its success, then the end of the whole procedure.
                Assert.Equal(new[] { "Question", "Info", "Info" }, answers.Captions);
                Assert.Contains("Side camera serial number is changed from A03D12346 to A03D99999.", answers.Seen[0]);
                Assert.Contains("Side camera fast-replacement procedure terminated with success.", answers.Seen[1]);
                Assert.Contains("Camera fast-replacement procedure completed.", answers.Seen[2]);
            }
            Assert.Equal("configuration of the old Side camera", File.ReadAllText(device));
            Assert.Equal("A03D99999", GeniusStandIns.Stored("Camera1.SerialNumber"));
            Assert.Contains("configuration file backup to the key", File.ReadAllText(s.Log));
            Assert.Contains("Program reset", File.ReadAllText(s.Log));
        }

        /// <summary>
        /// Builds the LogWrite call text as the service double records it: source GUI, the text,
        /// then its length.
        /// </summary>
        private static string Logged(string text)
        {
            return "LogWrite(GUI," + text + "," + text.Length + ")";
        }

        [Fact]
        public void OnlyAChangedSerialNumberWithABackupIsOfferedAndDefaultOnesAreNeverKept()
        {
            // By camera index: A reports an empty serial, B a value treated as default, C a serial
            // while its stored one is empty (so no backup), D the same as stored, and only E a
            // changed serial with a stored one.
            string[] serials = { "", "A03D00001", "S2", "S3", "S4new" };
            ServiceDouble d = new ServiceDouble();
            d.Answer = (name, args) =>
            {
                if (name == "GetCameraSerialNumber")
                    args[1] = serials[(int)args[0]];
                return null;
            };
            CoreService svc = ServiceDouble.Attach(d);
            svc.Status = CoreService.TServiceStatus.Idle;
            GeniusStandIns.Store("Camera1.SerialNumber", "S1");
            GeniusStandIns.Store("Camera2.SerialNumber", "");
            GeniusStandIns.Store("Camera3.SerialNumber", "S3");
            GeniusStandIns.Store("Camera4.SerialNumber", "S4old");

            using (SELLANEXMain main = new SELLANEXMain(TestConfig.FileName, false))
            using (Answers answers = new Answers(f => Answers.IsMessage(f) && Answers.Press(f, DialogResult.Cancel)))
            {
                main.SlaveName = new[] { "A", "B", "C", "D", "E" };
                TCameraRestore restore = new TCameraRestore(main, svc, TestConfig.Settings, main.SlaveName, new string[5], SELLANEXMain.CameraGeniusSoket);

                restore.DoCameraRestore();

                // Declined: nothing is replaced or stored.
                Assert.Contains("E camera serial number is changed from S4old to S4new.", Assert.Single(answers.Seen));
                Assert.Contains(Logged("B camera has a default serial number and can't be fast-replaced."), d.Calls);
                Assert.Contains(Logged("Backup of C camera was not available and can't be fast-replaced."), d.Calls);
                // Exactly two log writes, for B and C; A and D produce none.
                Assert.Equal(2, d.Calls.FindAll(c => c.StartsWith("LogWrite")).Count);
                Assert.Equal("S4old", GeniusStandIns.Stored("Camera4.SerialNumber"));
                Assert.DoesNotContain("ProgramReset()", d.Calls);
                // The last ConfigureProgramReset call passes 1, whatever calls came earlier.
                Assert.Equal("ConfigureProgramReset(1)", d.Calls.FindLast(c => c.StartsWith("ConfigureProgramReset")));

                // Saving B's serial stores an empty string rather than its default value and warns
                // that B will never be fast-replaced.
                restore.SaveCameraSerialNumber(1);

                Assert.Contains("B camera has an invalid or default serial number and will never be fast-replaced", answers.Seen[1]);
                Assert.Equal("", GeniusStandIns.Stored("Camera1.SerialNumber"));
            }
        }

        [Fact]
        public void UnconfirmedReplacementAsksNothingAndAFailedReplaceKeepsTheOldSerialNumber()
        {
            // No device file is written for Side, so the configuration restore cannot reach the
            // device.
            GeniusStandIns s = new GeniusStandIns("slave Side localhost A03D99999\nunconfirmed-replacement 1\n");
            GeniusStandIns.Store("Camera0.SerialNumber", "A03D12346");

            using (SELLANEXMain main = GeniusStandIns.Console(s.Svc))
            using (Answers answers = new Answers(f => Answers.IsMessage(f) && Answers.Press(f, DialogResult.OK)))
            {
                main.menuCameraRestore.PerformClick();
                // No question is asked, so the test waits for the one failure message instead of
                // answering one first.
                answers.WaitFor(1);

                // The device can't be reached: the message is shown without waiting for the operator.
                Assert.Contains("Side camera fast-replacement procedure failed:\nDevice localhost:51237 does not answer", Assert.Single(answers.Seen));
            }
            // After the failed replacement the old serial number stays stored and no program reset
            // is logged.
            Assert.Equal("A03D12346", GeniusStandIns.Stored("Camera0.SerialNumber"));
            Assert.DoesNotContain("Program reset", File.ReadAllText(s.Log));
        }
    }
}
