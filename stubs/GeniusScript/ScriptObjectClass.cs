// Stand-in for the Genius script object (the COM server Genius.ScriptObject), which can't be
// created here. It keeps each device's configuration as a file, so that a run can see what was
// backed up and what was replaced:
//   folder   the environment variable GENIUS_DEVICES, else "devices" beside this assembly;
//   device   the file "<HostAddress>_<IPPort>.cfg" in that folder; a device without its file
//            can't be reached;
//   archive  a zip file holding that configuration as its one entry "configuration.cfg";
//   busy     GENIUS_BUSY: how many creations are still refused with RPC_E_SERVERCALL_RETRYLATER,
//            as while Genius serves another client; each refusal lowers it (default 0);
//   latency  GENIUS_REPLACE_SECONDS: how long Replace waits for the device (default 0).
namespace Genius
{
    using System;
    using System.IO;
    using System.IO.Compression;
    using System.Runtime.InteropServices;
    using System.Threading;

    public class ScriptObjectClass : _ScriptObject, ScriptObject
    {
        private const string ArchiveEntry = "configuration.cfg";

        public ScriptObjectClass()
        {
            int busy;
            if (int.TryParse(Environment.GetEnvironmentVariable("GENIUS_BUSY"), out busy) && busy > 0)
            {
                Environment.SetEnvironmentVariable("GENIUS_BUSY", (busy - 1).ToString());
                throw new COMException("Genius is busy", unchecked((int)0x8001010A));
            }
        }

        public virtual bool MaskErrors { get; set; }
        public virtual DLPROTLib.__MIDL___MIDL_itf_DLProt_0000_0001 TransportType { get; set; }
        public virtual short SerialPort { get; set; }
        public virtual int IPPort { get; set; }
        public virtual string HostAddress { get; set; }
        public virtual short ClusterAddress { get; set; }
        public virtual string LogFileName { get; set; }
        public virtual int LastErrorNumber { get; private set; }
        public virtual string LastErrorText { get; private set; } = "";

        /// <summary>The configuration file of the selected device.</summary>
        private string DeviceFile
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("GENIUS_DEVICES");
                if (string.IsNullOrEmpty(folder))
                {
                    folder = Path.Combine(Path.GetDirectoryName(typeof(ScriptObjectClass).Assembly.Location), "devices");
                }
                return Path.Combine(folder, $"{HostAddress}_{IPPort}.cfg");
            }
        }

        private bool Fail(int number, string text)
        {
            LastErrorNumber = number;
            LastErrorText = text;
            return false;
        }

        public virtual bool Backup(string TargetFile)
        {
            string device = DeviceFile;
            if (!File.Exists(device))
            {
                return Fail(1, $"Device {HostAddress}:{IPPort} does not answer");
            }
            try
            {
                File.Delete(TargetFile);
                using (ZipArchive zip = ZipFile.Open(TargetFile, ZipArchiveMode.Create))
                {
                    zip.CreateEntryFromFile(device, ArchiveEntry);
                }
            }
            catch (Exception ex)
            {
                return Fail(2, $"Cannot write the archive {TargetFile}: {ex.Message}");
            }
            LastErrorNumber = 0;
            LastErrorText = "";
            return true;
        }

        public virtual bool Replace(string TargetFile)
        {
            double seconds;
            if (double.TryParse(Environment.GetEnvironmentVariable("GENIUS_REPLACE_SECONDS"), out seconds))
            {
                Thread.Sleep(TimeSpan.FromSeconds(seconds));
            }
            string device = DeviceFile;
            if (!File.Exists(device))
            {
                return Fail(1, $"Device {HostAddress}:{IPPort} does not answer");
            }
            try
            {
                using (ZipArchive zip = ZipFile.OpenRead(TargetFile))
                {
                    ZipArchiveEntry entry = zip.GetEntry(ArchiveEntry);
                    if (entry == null)
                    {
                        return Fail(3, $"The archive {TargetFile} holds no configuration");
                    }
                    entry.ExtractToFile(device, true);
                }
            }
            catch (Exception ex)
            {
                return Fail(2, $"Cannot read the archive {TargetFile}: {ex.Message}");
            }
            LastErrorNumber = 0;
            LastErrorText = "";
            return true;
        }

        private bool NotAvailable()
        {
            return Fail(4, "Not available in this stand-in");
        }

        public virtual bool SetDefaults(short DeviceAddress = 0) { return NotAvailable(); }
        public virtual bool DownloadPackage(string PackageName, short DeviceAddress = 0) { return NotAvailable(); }
        public virtual bool Restore(string TargetFile) { return NotAvailable(); }
        public virtual SAPObject GetSAPObject(int SAPID) { NotAvailable(); return null; }
        public virtual bool SetLoginLevel(ConfigManager.__MIDL___MIDL_itf_ConfigManager_0239_0001 NewLevel, string Password) { return NotAvailable(); }
        public virtual bool GetConfiguration(byte DeviceAddress) { return NotAvailable(); }
        public virtual bool SendConfiguration(byte DeviceAddress, bool Temporary) { return NotAvailable(); }
        public virtual bool OpenConfiguration(string TargetFile) { return NotAvailable(); }
        public virtual bool SaveConfiguration(string TargetFile, bool IncludePackage, bool Overwrite) { return NotAvailable(); }
        public virtual bool GetFile(string TargetFile, string LogicalName, byte DeviceAddress) { return NotAvailable(); }
        public virtual bool SendFile(string SourceFile, string LogicalName, byte DeviceAddress) { return NotAvailable(); }
    }
}
