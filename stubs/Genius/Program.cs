// Stands in for Genius, the device configuration program the console starts with "Run Genius on
// node" (its COM class {C07788CA-5A27-4062-8305-06C085074348}). It shows which node and port it
// was pointed at and the login role it was started with, and hosts Genius add-ons against the
// configuration-server stand-in (stubs/ConfigServer), whose device link goes to that node and port.
//
// Usage:
//   Genius.exe /install [NODE PORT]      registers this program where the console looks for Genius
//                                        (HKCR\CLSID\{C07788CA-...}\LocalServer32) and creates
//                                        HKCU\Software\VB and VBA Program Settings\Genius\Options
//                                        (with NODE and PORT: writes them there, as the console does)
//   Genius.exe [/L ROLE [PASSWORD]] [/AddOn PROGID [/Argument TEXT]]
//                                        the console passes the login key "/L ROLE PASSWORD" (none
//                                        for the user role); /AddOn opens that add-on at start
// The node, port and transport come from the Options values IPAddress, IPPort and TransportType,
// which the console writes before it starts Genius. The add-on folders are the appSetting
// "AddOnFolders" of Genius.exe.config.
namespace GeniusHost
{
    using System;
    using System.Configuration;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;
    using Microsoft.Win32;

    public static class Program
    {
        public const string ClassKey = @"CLSID\{C07788CA-5A27-4062-8305-06C085074348}\LocalServer32";
        public const string OptionsKey = @"Software\VB and VBA Program Settings\Genius\Options";

        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Any(a => a.Equals("/install", StringComparison.OrdinalIgnoreCase)))
            {
                string exe = Assembly.GetExecutingAssembly().Location;
                using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(ClassKey))
                    key.SetValue("", exe);
                using (RegistryKey options = Registry.CurrentUser.CreateSubKey(OptionsKey))
                {
                    // "/install NODE PORT" also points Genius at a node, as the console does.
                    int at = Array.FindIndex(args, a => a.Equals("/install", StringComparison.OrdinalIgnoreCase));
                    if (at + 2 < args.Length)
                    {
                        options.SetValue("IPAddress", args[at + 1]);
                        options.SetValue("IPPort", args[at + 2]);
                        options.SetValue("TransportType", "1");
                    }
                }
                Console.WriteLine("Genius registered: {0}", exe);
                return 0;
            }

            string role = null, progId = null, argument = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i].Equals("/L", StringComparison.OrdinalIgnoreCase))
                {
                    // The login key is "/L ROLE PASSWORD": only the role is shown.
                    if (i + 1 < args.Length)
                        role = args[++i];
                    if (i + 1 < args.Length && !args[i + 1].StartsWith("/"))
                        i++;
                }
                else if (args[i].Equals("/AddOn", StringComparison.OrdinalIgnoreCase) && i + 1 < args.Length)
                    progId = args[++i];
                else if (args[i].Equals("/Argument", StringComparison.OrdinalIgnoreCase) && i + 1 < args.Length)
                    argument = args[++i];
            }

            string node = null, port = null, transport = null;
            using (RegistryKey options = Registry.CurrentUser.OpenSubKey(OptionsKey))
            {
                if (options != null)
                {
                    node = options.GetValue("IPAddress") as string;
                    port = options.GetValue("IPPort") as string;
                    transport = options.GetValue("TransportType") as string;
                }
            }
            int portNumber;
            ConfigServer.CConfigManagerClass.DeviceHost = node ?? "127.0.0.1";
            if (int.TryParse(port, out portNumber))
                ConfigServer.CConfigManagerClass.DevicePort = portNumber;

            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            string[] folders = (ConfigurationManager.AppSettings["AddOnFolders"] ?? string.Empty)
                .Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(f => Path.Combine(baseDir, f.Replace('\\', '/'))).ToArray();

            Application.EnableVisualStyles();
            Application.Run(new MainForm(node, port, transport, role, folders, progId, argument));
            return 0;
        }
    }
}
