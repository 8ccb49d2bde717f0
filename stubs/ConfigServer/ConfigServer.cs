// Stands in for Genius's configuration server (the ConfigServer COM library): the configuration
// manager that hands out the one ConfigServer object of the process, its login level, language and
// current configuration, and its DLProtocol, the link from an add-on to a service access point (SAP)
// of a reading device.
//
// Choices the product's code does not settle:
// - The link to a device is a TCP connection to the address the host was pointed at
//   (CConfigManagerClass.DeviceHost / DevicePort, set by Genius.exe from its Options). Every device
//   index of the configuration is that one device. The SAP number is not sent.
// - Each message is one line of ASCII text ending in "\n" (a "\r" before it is dropped), both ways.
// - IMIB.Synchronize re-reads MIB n of the device: it opens a link of its own, sends the line
//   "GetMIB,<n>" and keeps the first line the device answers within 5 s (Text); the host hears of it
//   through CConfigManagerClass.Synchronized.
namespace ConfigServer
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net.Sockets;
    using System.Text;
    using System.Threading;
    using ConfigManager;

    public class CConfigManagerClass : IConfigManager
    {
        public static string DeviceHost = "127.0.0.1";
        public static int DevicePort;
        public static short LanguageID;
        /// <summary>Raised after a MIB was synchronized: device index, MIB index, the text read (null when none came).</summary>
        public static event Action<short, int, string> Synchronized;

        private static Server instance;
        private static int users;

        public ConfigManager.ConfigServer GetSingleInstance(object Reserved1, object Reserved2)
        {
            lock (typeof(CConfigManagerClass))
            {
                if (instance == null)
                    instance = new Server();
                users++;
                return instance;
            }
        }

        public void ReleaseInstance(ref ConfigManager.ConfigServer Instance)
        {
            lock (typeof(CConfigManagerClass))
            {
                if (Instance != null && Instance == instance && --users == 0)
                {
                    instance.Protocol.CloseAll();
                    instance = null;
                }
                Instance = null;
            }
        }

        internal static void OnSynchronized(short device, int mib, string text)
        {
            var h = Synchronized;
            if (h != null)
                h(device, mib, text);
        }

        /// <summary>Opens a TCP connection to the device (the same for every index).</summary>
        internal static TcpClient Open(int timeoutMs)
        {
            var client = new TcpClient();
            IAsyncResult ar = client.BeginConnect(DeviceHost, DevicePort, null, null);
            if (!ar.AsyncWaitHandle.WaitOne(timeoutMs))
            {
                client.Close();
                throw new TimeoutException();
            }
            client.EndConnect(ar);
            client.NoDelay = true;
            return client;
        }
    }

    internal class Server : ConfigManager.ConfigServer
    {
        internal readonly Protocol Protocol = new Protocol();
        private readonly Configuration configuration = new Configuration();

        public short LanguageID { get { return CConfigManagerClass.LanguageID; } }
        public LoginLevelEnum LoginLevel { get; set; }
        public IDLProtocol DLProtocol { get { return Protocol; } }
        public IConfiguration CurrentConfiguration { get { return configuration; } }
    }

    internal class Protocol : IDLProtocol
    {
        private const int ConnectTimeoutMs = 5000;

        private class Link
        {
            public TcpClient Client;
            public readonly Queue<byte[]> Received = new Queue<byte[]>();
            public volatile bool Closed;
        }

        private readonly Dictionary<int, Link> links = new Dictionary<int, Link>();
        private int lastHandle;

        public void Connect(int DeviceIndex, int SAP, IDLProtocolMonitor Monitor)
        {
            var link = new Link();
            int handle;
            lock (links)
            {
                handle = ++lastHandle;
                links[handle] = link;
            }
            var returned = new ManualResetEvent(false);
            var worker = new Thread(() => Run(handle, link, Monitor, returned)) { IsBackground = true, Name = "DLProtocol " + handle };
            worker.Start();
            returned.Set();
        }

        private void Run(int handle, Link link, IDLProtocolMonitor monitor, ManualResetEvent returned)
        {
            returned.WaitOne();
            TransportErrorEnum error = TransportErrorEnum.teDisconnected;
            try
            {
                try
                {
                    link.Client = CConfigManagerClass.Open(ConnectTimeoutMs);
                }
                catch (TimeoutException)
                {
                    error = TransportErrorEnum.teTimeout;
                    throw;
                }
                catch (SocketException)
                {
                    error = TransportErrorEnum.teUnreachable;
                    throw;
                }
                if (link.Closed)
                {
                    link.Client.Close();
                    return;
                }
                monitor.Connected(handle, TransportDeviceTypeEnum.tdtUnknown);
                var reader = new StreamReader(link.Client.GetStream(), Encoding.ASCII);
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    byte[] data = Encoding.ASCII.GetBytes(line);
                    lock (link.Received)
                        link.Received.Enqueue(data);
                    try
                    {
                        monitor.DataReceived(data.Length);
                    }
                    catch (Exception e)
                    {
                        // What the monitor does with a message is its own affair: the link goes on.
                        Console.Error.WriteLine("DLProtocol {0}: the monitor failed on a message: {1}", handle, e);
                    }
                }
            }
            catch (Exception)
            {
                // A failed connect or a dropped link: reported below unless the add-on closed the
                // link itself.
            }
            lock (links)
                links.Remove(handle);
            if (!link.Closed)
            {
                try
                {
                    monitor.Error(error);
                }
                catch (Exception)
                {
                }
            }
        }

        private Link Get(int hConnection)
        {
            lock (links)
            {
                Link link;
                if (!links.TryGetValue(hConnection, out link) || link.Client == null)
                    throw new InvalidOperationException(string.Format("No open connection {0}", hConnection));
                return link;
            }
        }

        public void Send(int hConnection, ref Array Data)
        {
            Link link = Get(hConnection);
            byte[] bytes = (byte[])Data;
            var line = new byte[bytes.Length + 1];
            Buffer.BlockCopy(bytes, 0, line, 0, bytes.Length);
            line[bytes.Length] = (byte)'\n';
            link.Client.GetStream().Write(line, 0, line.Length);
        }

        public Array Receive(int hConnection)
        {
            Link link;
            lock (links)
                links.TryGetValue(hConnection, out link);
            if (link == null)
                return new byte[0];
            lock (link.Received)
                return link.Received.Count > 0 ? link.Received.Dequeue() : new byte[0];
        }

        public void Close(int hConnection)
        {
            Link link;
            lock (links)
            {
                if (!links.TryGetValue(hConnection, out link))
                    return;
                links.Remove(hConnection);
            }
            link.Closed = true;
            if (link.Client != null)
                link.Client.Close();
        }

        internal void CloseAll()
        {
            int[] handles;
            lock (links)
            {
                handles = new int[links.Count];
                links.Keys.CopyTo(handles, 0);
            }
            foreach (int h in handles)
                Close(h);
        }
    }

    internal class Configuration : IConfiguration
    {
        public IDevice get_Devices(short ClusterIndex, short DeviceIndex)
        {
            return new Device(DeviceIndex);
        }
    }

    internal class Device : IDevice
    {
        private readonly short index;

        public Device(short index)
        {
            this.index = index;
        }

        public IMIB get_MIBs(int Index)
        {
            return new MIB(index, Index);
        }
    }

    internal class MIB : IMIB
    {
        private const int ReplyTimeoutMs = 5000;
        private readonly short device;
        private readonly int index;

        /// <summary>What the device answered to the last Synchronize, or null.</summary>
        public string Text;

        public MIB(short device, int index)
        {
            this.device = device;
            this.index = index;
        }

        public void Synchronize(bool Flag)
        {
            Text = null;
            try
            {
                using (TcpClient client = CConfigManagerClass.Open(ReplyTimeoutMs))
                {
                    client.ReceiveTimeout = ReplyTimeoutMs;
                    byte[] request = Encoding.ASCII.GetBytes(string.Format("GetMIB,{0}\n", index));
                    client.GetStream().Write(request, 0, request.Length);
                    Text = new StreamReader(client.GetStream(), Encoding.ASCII).ReadLine();
                }
            }
            catch (Exception)
            {
                // The device did not answer: Text stays null.
            }
            CConfigManagerClass.OnSynchronized(device, index, Text);
        }
    }
}
