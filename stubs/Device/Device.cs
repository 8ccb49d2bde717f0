// Stands in for the reading device (camera) at the other end of the Genius add-ons' SAP text
// protocol. It listens on 127.0.0.1 at the port Genius is pointed at and answers each line it
// receives from a script file the user writes.
//
// Usage: Device.exe SCRIPT [PORT [ADDRESS]]   (PORT 51237, the cameras' Genius port; ADDRESS 127.0.0.1)
// It logs every line received ("<- ") and sent ("-> ") on standard output.
//
// Link (as the configuration-server stand-in makes it): TCP, each message one line of ASCII text
// ending in "\n". Any number of connections; the script state is the device's, shared by them all.
//
// Script format (one directive a line; leading blanks ignored; '#' starts a comment line):
//   state NAME      rules after this line apply while the device is in state NAME; the device
//                   starts in the first state named. Rules before the first "state" line apply in
//                   every state (they are tried after the current state's rules), and so do
//                   rules after "state *" (scripts can thus be joined into one file).
//   on PATTERN      a rule: PATTERN is matched against a whole received line, ignoring case and
//                   blanks at either end; '*' matches any text. The first matching rule is used.
//   send TEXT       (under "on") sends TEXT as one message; {1}, {2}... are the texts the
//                   pattern's '*'s matched.
//   wait MS         (under "on") waits MS milliseconds before the next send.
//   goto NAME       (under "on") moves the device to state NAME once the rule has been played.
//   close           (under "on") closes the connection, as a device restart would.
// A rule without "send" answers nothing (the add-on's watchdog then fires); a line no rule
// matches is logged and not answered.
namespace Device
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;

    public class Rule
    {
        public string State;
        public Regex Pattern;
        public readonly List<string[]> Actions = new List<string[]>();
    }

    public class Script
    {
        public readonly List<Rule> Rules = new List<Rule>();
        public string State;

        public static Script Parse(string[] lines)
        {
            var script = new Script();
            string state = null;
            Rule rule = null;
            for (int n = 0; n < lines.Length; n++)
            {
                string line = lines[n].Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                int sp = line.IndexOf(' ');
                string word = (sp < 0 ? line : line.Substring(0, sp)).ToLowerInvariant();
                string rest = sp < 0 ? string.Empty : line.Substring(sp + 1).Trim();
                switch (word)
                {
                    case "state":
                        state = rest == "*" ? null : rest;
                        if (script.State == null)
                            script.State = state;
                        rule = null;
                        break;
                    case "on":
                        rule = new Rule { State = state, Pattern = ToRegex(rest) };
                        script.Rules.Add(rule);
                        break;
                    case "send":
                    case "wait":
                    case "goto":
                    case "close":
                        if (rule == null)
                            throw new FormatException(string.Format("line {0}: '{1}' outside a rule", n + 1, word));
                        rule.Actions.Add(new[] { word, rest });
                        break;
                    default:
                        throw new FormatException(string.Format("line {0}: unknown directive '{1}'", n + 1, word));
                }
            }
            return script;
        }

        private static Regex ToRegex(string pattern)
        {
            var sb = new StringBuilder("^");
            foreach (string part in pattern.Split('*'))
            {
                if (sb.Length > 1)
                    sb.Append("(.*?)");
                sb.Append(Regex.Escape(part));
            }
            return new Regex(sb.Append("$").ToString(), RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }

        /// <summary>The rule for a received line in the current state, with the texts its '*'s matched.</summary>
        public Rule Find(string received, out string[] groups)
        {
            received = received.Trim();
            foreach (bool inState in new[] { true, false })
                foreach (Rule rule in Rules)
                {
                    if (inState ? rule.State != State || rule.State == null : rule.State != null)
                        continue;
                    Match m = rule.Pattern.Match(received);
                    if (!m.Success)
                        continue;
                    groups = new string[m.Groups.Count];
                    for (int i = 1; i < m.Groups.Count; i++)
                        groups[i] = m.Groups[i].Value;
                    return rule;
                }
            groups = null;
            return null;
        }
    }

    /// <summary>Listens for the add-ons' links and answers them from a script.</summary>
    public class DeviceServer
    {
        private readonly object gate = new object();
        private readonly Script script;
        private readonly TcpListener listener;
        private readonly TextWriter log;

        public DeviceServer(Script script, IPAddress address, int port, TextWriter log)
        {
            this.script = script;
            this.log = log;
            listener = new TcpListener(address, port);
        }

        public string State
        {
            get { lock (gate) return script.State; }
        }

        /// <summary>Starts listening; connections are served on background threads until Stop.</summary>
        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    for (;;)
                    {
                        TcpClient client = listener.AcceptTcpClient();
                        new Thread(() => Serve(client)) { IsBackground = true }.Start();
                    }
                }
                catch (SocketException)
                {
                }
                catch (ObjectDisposedException)
                {
                }
            }) { IsBackground = true, Name = "Device listener" }.Start();
        }

        public void Stop()
        {
            listener.Stop();
        }

        private void Log(string format, params object[] args)
        {
            lock (log)
            {
                log.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff ") + string.Format(format, args));
                log.Flush();
            }
        }

        private void Serve(TcpClient client)
        {
            int id = client.Client.RemoteEndPoint.GetHashCode() & 0xffff;
            Log("[{0}] connected", id);
            try
            {
                using (client)
                {
                    NetworkStream stream = client.GetStream();
                    var reader = new StreamReader(stream, Encoding.ASCII);
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        Log("[{0}] <- {1}", id, line);
                        if (!Answer(id, stream, line))
                            break;
                    }
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            Log("[{0}] closed", id);
        }

        /// <summary>Plays the rule for a received line; false when the rule closes the connection.</summary>
        private bool Answer(int id, NetworkStream stream, string line)
        {
            lock (gate)
            {
                string[] groups;
                Rule rule = script.Find(line, out groups);
                if (rule == null)
                {
                    Log("[{0}] no rule for this in state {1}", id, script.State);
                    return true;
                }
                string next = null;
                foreach (string[] action in rule.Actions)
                {
                    switch (action[0])
                    {
                        case "send":
                            string text = Regex.Replace(action[1], @"\{(\d+)\}", m =>
                            {
                                int i = int.Parse(m.Groups[1].Value);
                                return i < groups.Length && groups[i] != null ? groups[i] : string.Empty;
                            });
                            byte[] bytes = Encoding.ASCII.GetBytes(text + "\n");
                            stream.Write(bytes, 0, bytes.Length);
                            Log("[{0}] -> {1}", id, text);
                            break;
                        case "wait":
                            Thread.Sleep(int.Parse(action[1]));
                            break;
                        case "goto":
                            next = action[1];
                            break;
                        case "close":
                            if (next != null)
                                script.State = next;
                            Log("[{0}] closing", id);
                            return false;
                    }
                }
                if (next != null)
                {
                    script.State = next;
                    Log("state {0}", next);
                }
                return true;
            }
        }
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("Usage: Device.exe SCRIPT [PORT [ADDRESS]]");
                return 2;
            }
            Script script = Script.Parse(File.ReadAllLines(args[0]));
            int port = args.Length > 1 ? int.Parse(args[1]) : 51237;
            IPAddress address = IPAddress.Parse(args.Length > 2 ? args[2] : "127.0.0.1");
            var device = new DeviceServer(script, address, port, Console.Out);
            device.Start();
            Console.WriteLine("listening on {0}:{1}, script {2}, state {3}", address, port, args[0], script.State);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
