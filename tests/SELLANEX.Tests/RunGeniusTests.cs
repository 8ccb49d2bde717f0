using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace SELLANEX.Tests
{
    /// <summary>S13 Run Genius on node: GeniusAuthentication and SELLANEXMain.RunGenius.</summary>
    public class RunGeniusTests
    {
        /// <summary>The Genius stand-in (stubs/Genius), registered as Genius by its install step.</summary>
        private static readonly string GeniusExe = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
            "../../../../../stubs/Genius/bin/Debug/net48/Genius.exe"));

        private static void Call(SELLANEXMain main, string method, params object[] args)
        {
            typeof(SELLANEXMain).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, args);
        }

        /// <summary>
        /// Waits for the window of the Genius this process started, titled with the node and port
        /// Genius was pointed at, ends that Genius and gives its command line, after "shown" when
        /// that window was seen.
        /// </summary>
        private static string EndGenius(string node)
        {
            string self = Process.GetCurrentProcess().Id.ToString();
            bool shown = false;
            for (DateTime end = DateTime.Now.AddSeconds(20); DateTime.Now < end && !shown; Thread.Sleep(100))
                shown = SELLANEXMain.FindWindow_DLLImport(null, "Genius - " + node) != IntPtr.Zero;
            for (DateTime end = DateTime.Now.AddSeconds(20); DateTime.Now < end; Thread.Sleep(100))
                foreach (string pid in Directory.GetDirectories("/proc").Select(Path.GetFileName).Where(n => n.All(char.IsDigit)))
                {
                    try
                    {
                        string stat = File.ReadAllText("/proc/" + pid + "/stat");
                        string cmd = File.ReadAllText("/proc/" + pid + "/cmdline").Replace('\0', ' ').Trim();
                        if (stat.Substring(stat.LastIndexOf(')') + 2).Split(' ')[1] != self || !cmd.Contains("Genius.exe"))
                            continue;
                        Process.GetProcessById(int.Parse(pid)).Kill();
                        return (shown ? "shown " : "") + cmd.Substring(cmd.IndexOf(GeniusExe));
                    }
                    catch (IOException)
                    {
                        // ended meanwhile
                    }
                }
            return null;
        }

        [Fact]
        public void RememberedLoginStartsGeniusOnTheNodeWithItsKeyAndExitForgetsIt()
        {
            using (Process install = Process.Start(new ProcessStartInfo("mono", "\"" + GeniusExe + "\" /install") { UseShellExecute = false, RedirectStandardOutput = true }))
                install.WaitForExit();
            File.Delete(SELLANEXMain.GENIUS_AUTHENTICATION_FILE);

            using (SELLANEXMain main = new SELLANEXMain(TestConfig.FileName, false))
            {
                using (new Answers(f => f is GeniusAuthentication && Login(f, 1, "Installer-Password", true)))
                    Call(main, "RunGenius", "127.0.0.1", "51237");

                Assert.Equal("shown " + GeniusExe + " /L installer Installer-Password", EndGenius("127.0.0.1:51237"));
                Assert.Equal("/L installer Installer-Password", File.ReadAllLines(SELLANEXMain.GENIUS_AUTHENTICATION_FILE).Single());
                using (RegistryKey options = Registry.CurrentUser.OpenSubKey(@"Software\VB and VBA Program Settings\Genius\Options"))
                    Assert.Equal(new object[] { "127.0.0.1", "51237", "1" }, new[] { "IPAddress", "IPPort", "TransportType" }.Select(n => options.GetValue(n)));

                // The remembered key: no question on the next node.
                using (Answers none = new Answers(f => f is GeniusAuthentication && Answers.Press(f, DialogResult.Cancel)))
                {
                    Call(main, "RunGenius", "LocalHost", "51235");
                    Assert.Empty(none.Seen);
                }
                Assert.Equal("shown " + GeniusExe + " /L installer Installer-Password", EndGenius("LocalHost:51235"));

                Call(main, "menuExit_Click", null, EventArgs.Empty);
            }
            Assert.False(File.Exists(SELLANEXMain.GENIUS_AUTHENTICATION_FILE));
        }

        /// <summary>Chooses the role, types the password and presses OK.</summary>
        private static bool Login(Form f, int role, string password, bool remember = false)
        {
            Answers.Find<ComboBox>(f, "m_UserDomainUpDown").SelectedIndex = role;
            Answers.Find<TextBox>(f, "m_passwordTextBox").Text = password;
            Answers.Find<CheckBox>(f, "m_rememberCheckBox").Checked = remember;
            Answers.Find<Button>(f, "m_OKButton").PerformClick();
            return true;
        }

        /// <summary>The login key the dialog gives, or null when Genius is not to run.</summary>
        private static string Key(Func<Form, bool> answer)
        {
            using (new Answers(f => f is GeniusAuthentication && answer(f)))
            using (GeniusAuthentication dialog = new GeniusAuthentication())
            {
                dialog.ShowDialog();
                return dialog.runGenius ? dialog.key : null;
            }
        }

        [Fact]
        public void KeyFollowsTheRoleAndTheThirdWrongPasswordGivesUp()
        {
            Assert.Equal("", Key(f => Login(f, 0, "")));
            Assert.Equal("/L installer Installer-Password",
                Key(f => Login(f, 1, "wrong") && Login(f, 3, "bad") && Login(f, 1, "Installer-Password")));
            Assert.Equal("/L reserved reserved-password", Key(f => Login(f, 3, "reserved-password")));
            Assert.Null(Key(f => Login(f, 1, "wrong") && Login(f, 2, "bad") && Login(f, 3, "worse")));
        }
    }
}
