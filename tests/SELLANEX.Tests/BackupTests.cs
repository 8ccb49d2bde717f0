using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Xunit;

namespace SELLANEX.Tests
{
    /// <summary>S10 System backup: Tools / System Backup, BackupSelect, BackupStatus, BackupThread.</summary>
    public class BackupTests
    {
        /// <summary>
        /// The Top and Side lines carry the serial numbers later expected as Camera0 and Camera1;
        /// the controller line carries none.
        /// </summary>
        private const string Slaves = "slave Top 127.0.0.1 A03D12345\nslave Side localhost A03D12346\ncontroller Controller 127.0.0.1\n";
        /// <summary>
        /// Status labels are read in this order, so the expected status arrays below follow it too.
        /// </summary>
        private static readonly string[] Names = { "Top camera", "Side camera", "Controller", "Decoding system" };

        /// <summary>
        /// Runs the menu's backup: in the device choice the devices named are unchecked; returns
        /// each device's status once the backup has ended, and the messages shown.
        /// </summary>
        private static string[] Backup(GeniusStandIns s, out string[] messages, params string[] unchecked_)
        {
            string[] statuses = null;
            // While OkBtn is disabled the handler returns false and presses nothing, so statuses
            // are read only after every device has finished.
            Func<Form, bool> answer = f =>
            {
                if (f is BackupSelect)
                {
                    foreach (string name in unchecked_)
                        Answers.Find<CheckBox>(f, name).Checked = false;
                    return Answers.Press(f, DialogResult.OK);
                }
                if (f is BackupStatus)
                {
                    if (!Answers.Find<Button>(f, "OkBtn").Enabled)
                        return false;
                    // The labels are read before OK is pressed, since they belong to the dialog
                    // that OK closes.
                    statuses = Names.Select(n => Answers.Find<Label>(f, n + " backup status").Text).ToArray();
                    return Answers.Press(f, DialogResult.OK);
                }
                // Any other message box is confirmed with OK; other windows are left alone.
                return Answers.IsMessage(f) && Answers.Press(f, DialogResult.OK);
            };
            using (SELLANEXMain main = GeniusStandIns.Console(s.Svc))
            using (Answers dialogs = new Answers(answer))
            {
                main.menuSystemBackup.PerformClick();
                // Entries starting with "Backup:" are dropped, leaving only the other messages the
                // tests check.
                lock (dialogs.Seen)
                    messages = dialogs.Seen.Where(m => !m.StartsWith("Backup:")).ToArray();
            }
            return statuses;
        }

        private static void Devices(GeniusStandIns s)
        {
            // Cameras answer on port 51237 and the controller and decoding system on 51235; each
            // file's content names its device, so an archive's origin can be checked after the
            // copy.
            File.WriteAllText(s.DeviceFile("127.0.0.1", 51237), "Top camera configuration");
            File.WriteAllText(s.DeviceFile("localhost", 51237), "Side camera configuration");
            File.WriteAllText(s.DeviceFile("127.0.0.1", 51235), "Controller configuration");
            File.WriteAllText(s.DeviceFile("LocalHost", 51235), "Decoding system configuration");
        }

        [Fact]
        public void ChosenDevicesAreBackedUpAndCopiedToTheKey()
        {
            GeniusStandIns s = new GeniusStandIns(Slaves);
            Devices(s);
            Environment.SetEnvironmentVariable("GENIUS_BUSY", "2");     // Genius is busy for the first two tries

            // Controller is unchecked, so its status stays "--" and neither its archive nor its
            // key copy is made.
            string[] messages, statuses = Backup(s, out messages, "Controller");

            Assert.Equal(new[] { "OK", "OK", "--", "OK" }, statuses);
            Assert.Empty(messages);
            foreach (string archive in new[] { "Top camera backup.zip", "Side camera backup.zip", "Decoding system backup.zip" })
            {
                Assert.True(File.Exists(Path.Combine(s.Backup, archive)), archive);
                Assert.True(File.Exists(Path.Combine(s.Key, "Backup", archive)), archive);
            }
            Assert.False(File.Exists(Path.Combine(s.Backup, "Controller backup.zip")));
            // The key copy holds a single entry with the Side camera's configuration, proving the
            // key archive is that device's.
            using (ZipArchive zip = ZipFile.OpenRead(Path.Combine(s.Key, "Backup", "Side camera backup.zip")))
            using (StreamReader r = new StreamReader(zip.Entries.Single().Open()))
                Assert.Equal("Side camera configuration", r.ReadToEnd());
            // The cameras' serial numbers are kept for the fast replacement.
            Assert.Equal("A03D12345", GeniusStandIns.Stored("Camera0.SerialNumber"));
            Assert.Equal("A03D12346", GeniusStandIns.Stored("Camera1.SerialNumber"));
        }

        [Fact]
        public void EachFailureMarksItsDeviceWithItsMessageAndTheNextDeviceGoesOn()
        {
            // Top: no device (the script backup fails); the others' copies to the key fail with
            // the service's codes 4 (no removable drive), 7 (no compact flash), 2 (other).
            GeniusStandIns s = new GeniusStandIns(Slaves + "backup-error 1 4\nbackup-error 2 7\nbackup-error 3 2\n");
            // Deleting Top's device file makes Top's script backup fail, while the other devices
            // get their key-copy errors from the backup-error lines.
            Devices(s);
            File.Delete(s.DeviceFile("127.0.0.1", 51237));
            // Old serial numbers are stored first so the test can see which ones the backup
            // overwrites.
            GeniusStandIns.Store("Camera0.SerialNumber", "OLD0");
            GeniusStandIns.Store("Camera1.SerialNumber", "OLD1");

            string[] messages, statuses = Backup(s, out messages);

            // Per device: the failed script backup and code 2 both show "Backup Fail", code 4
            // shows "USB Backup Fail" and code 7 "CFlash Backup Fail"; backup-error 1, 2 and 3
            // thus fall on Side, Controller and Decoding system.
            Assert.Equal(new[] { "Backup Fail", "USB Backup Fail", "CFlash Backup Fail", "Backup Fail" }, statuses);
            // Each device gives one message, in device order, starting with its name and " backup
            // error: "; the substring keeps text up to the first colon plus two characters.
            Assert.Equal(Names.Select(n => n + " backup error: "), messages.Select(m => m.Substring(0, m.IndexOf(':') + 2)));
            Assert.Contains("Genius error:\n\rDevice 127.0.0.1:51237 does not answer", messages[0]);
            Assert.Contains("No removable drive detected.\nBackup done only in local directory", messages[1]);
            Assert.EndsWith("No backup compact flash detected", messages[2]);
            Assert.EndsWith("Slave communication error", messages[3]);
            Assert.False(File.Exists(Path.Combine(s.Backup, "Top camera backup.zip")));
            Assert.True(File.Exists(Path.Combine(s.Backup, "Side camera backup.zip")));
            // No key Backup folder exists because every key copy failed.
            Assert.False(Directory.Exists(Path.Combine(s.Key, "Backup")));
            // A camera whose copy failed still has its serial number kept; one not backed up not.
            Assert.Equal("OLD0", GeniusStandIns.Stored("Camera0.SerialNumber"));
            Assert.Equal("A03D12346", GeniusStandIns.Stored("Camera1.SerialNumber"));
        }

        [Fact]
        public void WithoutTheBackupPathEverySelectedDeviceFails()
        {
            // Only GetBackupPath fails; every other service call returns null, so only the missing
            // path can make a device fail.
            ServiceDouble d = new ServiceDouble();
            d.Answer = (name, args) =>
            {
                if (name == "GetBackupPath")
                    throw new COMException("master not answering", unchecked((int)0x80004005));
                return null;
            };
            CoreService svc = ServiceDouble.Attach(d);
            string[] statuses = null;
            Answers answers = new Answers(f =>
            {
                if (f is BackupStatus)
                {
                    if (!Answers.Find<Button>(f, "OkBtn").Enabled)
                        return false;
                    statuses = new[] { "Top camera", "Decoding system" }.Select(n => Answers.Find<Label>(f, n + " backup status").Text).ToArray();
                    return Answers.Press(f, DialogResult.OK);
                }
                return Answers.IsMessage(f) && Answers.Press(f, DialogResult.OK);
            });
            // The status dialog is built directly with two devices, the second not selected;
            // ShowDialog returns once the handler presses OK.
            using (answers)
            using (BackupStatus status = new BackupStatus(null, svc, new[] { "Top camera", "Decoding system" },
                new[] { "127.0.0.1", "LocalHost" }, new[] { 51237, 51235 }, new[] { true, false }))
                status.ShowDialog();
            svc.Status = CoreService.TServiceStatus.Idle;

            // The selected Top camera fails without a backup path, and the unselected Decoding
            // system keeps "--".
            Assert.Equal(new[] { "Backup Fail", "--" }, statuses);
            Assert.Contains(answers.Seen, m => m.Contains("Unable to get the backup path"));
            Assert.Contains(answers.Seen, m => m.Contains("Unable to read the backup path from the master core."));
            // Once the path could not be read, no copy to the key is attempted.
            Assert.DoesNotContain(d.Calls, c => c.StartsWith("BackupToKey"));
        }
    }
}
