// Part of the Genius stand-in (see Program.cs): finds add-ons by ProgId and hosts them.
// Choice: the add-ons are the public classes with a [ProgId] attribute that implement
// DLAddOn.IAddOn and derive from Control, in the assemblies (*.dll) of the add-on folders; the
// first class found for a ProgId is used. A docked add-on sits in the host's window (one at a
// time); a modal one is shown in a dialog of its own until it asks to be unloaded.
namespace GeniusHost
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    /// <summary>One add-on the host has created.</summary>
    public class HostedAddOn
    {
        public string ProgId;
        public object Instance;
        public DLAddOn.IAddOn AddOn;
        public DLAddOn.IAddOnGUI Gui;
        public Control Control;
        public Form Dialog;
        public Monitor Monitor;
        public bool Closed;
    }

    public class AddOnHost
    {
        private readonly Dictionary<string, Type> types = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
        private readonly List<string> folders = new List<string>();
        private readonly HashSet<string> scanned = new HashSet<string>();
        private readonly Control container;

        /// <summary>Lines for the log pane.</summary>
        public event Action<string> Log;
        /// <summary>The caption a docked add-on asked for (null when none is open).</summary>
        public event Action<string> CaptionChanged;
        public event Action<string> StatusChanged;

        /// <summary>The docked add-on, or null.</summary>
        public HostedAddOn Current { get; private set; }

        public AddOnHost(Control container, IEnumerable<string> addOnFolders, Action<string> log = null)
        {
            this.container = container;
            if (log != null)
                Log += log;
            folders.AddRange(addOnFolders.Where(Directory.Exists).Select(Path.GetFullPath));
            AppDomain.CurrentDomain.AssemblyResolve += Resolve;
            foreach (string folder in folders)
                Scan(folder);
        }

        public IEnumerable<string> ProgIds
        {
            get { return types.Keys.OrderBy(k => k); }
        }

        internal void Write(string text)
        {
            var h = Log;
            if (h != null)
                h(text);
        }

        private Assembly Resolve(object sender, ResolveEventArgs args)
        {
            string name = new AssemblyName(args.Name).Name;
            foreach (Assembly loaded in AppDomain.CurrentDomain.GetAssemblies())
                if (loaded.GetName().Name == name)
                    return loaded;
            foreach (string folder in folders)
            {
                string path = Path.Combine(folder, name + ".dll");
                if (File.Exists(path))
                    return Assembly.LoadFrom(path);
            }
            return null;
        }

        private void Scan(string folder)
        {
            foreach (string path in Directory.GetFiles(folder, "*.dll"))
            {
                try
                {
                    AssemblyName name = AssemblyName.GetAssemblyName(path);
                    if (!scanned.Add(name.Name))
                        continue;
                    Assembly asm = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == name.Name)
                        ?? Assembly.LoadFrom(path);
                    if (!asm.GetReferencedAssemblies().Any(r => r.Name == typeof(DLAddOn.IAddOn).Assembly.GetName().Name))
                        continue;
                    foreach (Type t in asm.GetExportedTypes())
                    {
                        var progId = (ProgIdAttribute)Attribute.GetCustomAttribute(t, typeof(ProgIdAttribute));
                        if (progId != null && t.IsClass && !t.IsAbstract && typeof(DLAddOn.IAddOn).IsAssignableFrom(t)
                            && typeof(Control).IsAssignableFrom(t) && !types.ContainsKey(progId.Value))
                        {
                            types[progId.Value] = t;
                            Write(string.Format("Add-on {0} found in {1}", progId.Value, Path.GetFileName(path)));
                        }
                    }
                }
                catch (BadImageFormatException)
                {
                }
                catch (Exception e)
                {
                    Write(string.Format("{0}: {1}", Path.GetFileName(path), e.Message));
                }
            }
        }

        /// <summary>
        /// Creates the add-on of a ProgId, sets its indexes and argument, registers a monitor with it,
        /// shows it (docked, or in a modal dialog that this call waits for) and activates it; null
        /// when no add-on has that ProgId or it cannot be created.
        /// </summary>
        public HostedAddOn Open(string progId, short cluster, short device, string argument, bool modal)
        {
            Type type;
            if (!types.TryGetValue(progId ?? string.Empty, out type))
            {
                Write(string.Format("No add-on {0}", progId));
                return null;
            }
            if (!modal && Current != null && !Unload(Current))
                return null;
            var a = new HostedAddOn { ProgId = progId };
            try
            {
                a.Instance = Activator.CreateInstance(type);
            }
            catch (TargetInvocationException e)
            {
                Write(string.Format("{0} could not be created: {1}", progId, e.InnerException.Message));
                return null;
            }
            a.AddOn = (DLAddOn.IAddOn)a.Instance;
            a.Gui = a.Instance as DLAddOn.IAddOnGUI;
            a.Control = (Control)a.Instance;
            a.Monitor = new Monitor(this, a);
            a.AddOn.CurrentClusterIndex = cluster;
            a.AddOn.CurrentDeviceIndex = device;
            a.AddOn.Argument = argument ?? string.Empty;
            a.AddOn.Register(a.Monitor);
            Write(string.Format("{0} opened (cluster {1}, device {2}{3})", progId, cluster, device,
                string.IsNullOrEmpty(argument) ? string.Empty : ", argument \"" + argument + "\""));
            // The add-on keeps its own size (at least its minimum size) at the top left of the
            // host's area; the window grows to show it whole.
            float w = a.Control.Width, h = a.Control.Height;
            if (a.Gui != null)
                a.Gui.GetMinSize(ref w, ref h);
            a.Control.Size = new Size(Math.Max(a.Control.Width, (int)w), Math.Max(a.Control.Height, (int)h));
            if (modal)
            {
                a.Dialog = new Form { Text = progId, ClientSize = a.Control.Size, StartPosition = FormStartPosition.CenterParent, ShowInTaskbar = false, MinimizeBox = false };
                a.Dialog.Controls.Add(a.Control);
                a.Dialog.Shown += (s, e) => a.Dialog.ClientSize = new Size(a.Control.Right, a.Control.Bottom);
                if (a.Gui != null)
                {
                    a.Gui.Modal = true;
                    a.Dialog.Shown += (s, e) => a.Gui.Activate();
                }
                a.Dialog.FormClosing += (s, e) =>
                {
                    if (!a.Closed && a.Gui != null && !a.Gui.RequestUnload())
                        e.Cancel = true;
                };
                a.Dialog.ShowDialog(container.FindForm());
                Finish(a);
            }
            else
            {
                Current = a;
                // The add-on's window is created before it is shown, so that the calls it gets
                // from other threads once it is loaded (shown) find its window's thread (under Mono
                // a control shown while its window is being created has no thread yet, and its
                // Invoke would run the call on the calling thread).
                a.Control.Visible = false;
                container.Controls.Add(a.Control);
                a.Control.Handle.ToString();
                Form main = container.FindForm();
                if (main != null && main.WindowState == FormWindowState.Normal)
                    main.ClientSize = new Size(
                        Math.Max(main.ClientSize.Width, a.Control.Right + main.ClientSize.Width - container.ClientSize.Width),
                        Math.Max(main.ClientSize.Height, a.Control.Bottom + main.ClientSize.Height - container.ClientSize.Height));
                if (a.Gui != null)
                    a.Gui.Activate();
                a.Control.Visible = true;
            }
            return a;
        }

        /// <summary>Asks the docked add-on to unload and closes it; false when it refuses.</summary>
        public bool Unload(HostedAddOn a)
        {
            if (a.Closed)
                return true;
            if (a.Gui != null && !a.Gui.RequestUnload())
                return false;
            Close(a);
            return true;
        }

        /// <summary>Closes an add-on (its monitor's FormUnload, or the host's own unload).</summary>
        internal void Close(HostedAddOn a)
        {
            if (a.Closed)
                return;
            a.Closed = true;
            if (a.Dialog != null)
            {
                a.Dialog.Close();
                return;
            }
            container.Controls.Remove(a.Control);
            if (Current == a)
            {
                Current = null;
                ChangeCaption(null);
            }
            Finish(a);
        }

        private void Finish(HostedAddOn a)
        {
            a.Closed = true;
            a.AddOn.Unregister();
            a.Control.Dispose();
            if (a.Dialog != null)
                a.Dialog.Dispose();
            Write(string.Format("{0} closed", a.ProgId));
        }

        internal void ChangeCaption(string caption)
        {
            var h = CaptionChanged;
            if (h != null)
                h(caption);
        }

        internal void ChangeStatus(string text)
        {
            var h = StatusChanged;
            if (h != null)
                h(text);
        }

        internal void Invoke(Action action)
        {
            if (container.InvokeRequired)
                container.Invoke(action);
            else
                action();
        }
    }

    /// <summary>The monitor a hosted add-on calls back.</summary>
    public class Monitor : DLAddOn.AddOnMonitor
    {
        private readonly AddOnHost host;
        private readonly HostedAddOn addOn;

        public Monitor(AddOnHost host, HostedAddOn addOn)
        {
            this.host = host;
            this.addOn = addOn;
        }

        public bool AddOnCreateRequest(string ProgID, short ClusterIndex, short DeviceIndex, string Argument, short Modal, ref DLAddOn.AddOn AddOn)
        {
            HostedAddOn created = null;
            host.Invoke(() => created = host.Open(ProgID, ClusterIndex, DeviceIndex, Argument, Modal != 0));
            AddOn = created == null ? null : created.Instance as DLAddOn.AddOn;
            return created != null;
        }

        public void FormUnload()
        {
            // Called from the add-on's own handlers: the add-on goes once they have returned.
            if (addOn.Dialog != null)
                host.Invoke(() => host.Close(addOn));
            else
                addOn.Control.BeginInvoke((Action)(() => host.Close(addOn)));
        }

        public void OutputLog(string Operation, string Result)
        {
            host.Invoke(() => host.Write(string.Format("{0}: {1} {2}", addOn.ProgId, Operation, Result)));
        }

        public void WriteSessionLog(string Text)
        {
            OutputLog("Session", Text);
        }

        public void TitlebarChange(string Caption)
        {
            host.Invoke(() =>
            {
                if (addOn.Dialog != null)
                    addOn.Dialog.Text = Caption;
                else if (host.Current == addOn)
                    host.ChangeCaption(Caption);
            });
        }

        public void StatusTextChange(string StatusText)
        {
            host.Invoke(() => host.ChangeStatus(StatusText));
        }

        public void DevicePanelChange(string PanelText)
        {
            StatusTextChange(PanelText);
        }

        public void VisibilityChange(bool Visible)
        {
            host.Invoke(() => addOn.Control.Visible = Visible);
        }

        public void ContainerEnableChange(bool Enabled)
        {
            host.Invoke(() => addOn.Control.Enabled = Enabled);
        }

        public void CheckEditCommands(bool EditActive, bool HasSelection) { }
        public void HighlightActiveDevice(bool HighlightOn) { }
        public void MenuChange(short Index) { }
        public void NotifyDeviceStatusChange(short ClusterIndex, short DeviceIndex, short Status) { }
        public void ToolbarButtonChange(short Index) { }
        public void CommStatusChange(DLAddOn.CommStatusEnum Status) { }
        public void ConnectionStatusChange(DLAddOn.ConnectionStatusEnum Status) { }
    }
}
