// Stand-in for the add-in framework (ObroVik.MSO): the add-in module the host loads and the calls the host makes on it.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;

namespace ObroVik.MSO
{
    [Flags] public enum ADXOfficeHostApp { ohaExcel = 1, ohaWord = 2, ohaOutlook = 4, ohaPowerPoint = 8 }

    public delegate void ADXEvents_EventHandler(object sender, EventArgs e);
    public delegate void ADXSendMessage_EventHandler(object sender, ADXSendMessageEventArgs e);
    public delegate void ADXRibbonBeforeLoad_EventHandler(object sender, ADXRibbonBeforeLoadEventArgs e);
    public delegate void OfficeColorSchemeChanged_EventHandler(object sender, OfficeColorScheme theme);
    public delegate void ADXKeyDown_EventHandler(object sender, ADXKeyDownEventArgs e);

    public class ADXSendMessageEventArgs : EventArgs
    {
        internal ADXSendMessageEventArgs(int message, IntPtr wParam, IntPtr lParam) { Message = message; WParam = wParam; LParam = lParam; }
        public int Message { get; }
        public IntPtr WParam { get; }
        public IntPtr LParam { get; }
    }

    public class ADXRibbonBeforeLoadEventArgs : EventArgs
    {
        public string Xml { get; set; }
    }

    public class ADXKeyDownEventArgs : EventArgs
    {
        internal ADXKeyDownEventArgs(bool ctrl, int virtualKey) { Ctrl = ctrl; VirtualKey = virtualKey; }
        public bool Ctrl { get; }
        public int VirtualKey { get; }
        public bool Handled { get; set; }
    }

    public class ADXAddinModule : Component
    {
        private Control sync;
        internal readonly List<ADXPaneManager> Managers = new List<ADXPaneManager>();
        internal readonly List<ADXHostWindow> Windows = new List<ADXHostWindow>();
        internal ADXOfficeHostApp Host;
        internal string RibbonXml;

        public ADXAddinModule() { CurrentInstance = this; }

        public static ADXAddinModule CurrentInstance { get; private set; }
        public object HostApplication { get; private set; }
        public int HostMajorVersion { get; private set; }
        public OfficeColorScheme OfficeColorScheme { get; private set; }
        public string RegistryKey { get { return KeyFor(GetType(), Host); } }
        public string AddinName { get; set; }
        public string Description { get; set; }
        public bool HandleShortcuts { get; set; }
        public string Namespace { get; set; }
        public ADXOfficeHostApp SupportedApps { get; set; }

        public event ADXEvents_EventHandler AddinInitialize, AddinStartupComplete, AddinBeginShutdown, AddinFinalize;
        public event ADXSendMessage_EventHandler OnSendMessage;
        public event ADXRibbonBeforeLoad_EventHandler OnRibbonBeforeLoad;
        public event OfficeColorSchemeChanged_EventHandler OfficeColorSchemeChanged;
        public event ADXKeyDown_EventHandler OnKeyDown;

        public virtual IContainer GetContainer() { return null; }
        public virtual void UninstallControls() { }

        // The message is posted: it reaches OnSendMessage on the UI thread once the caller has returned.
        public void SendMessage(int message, IntPtr wParam, IntPtr lParam)
        {
            sync.BeginInvoke(new Action(() => OnSendMessage?.Invoke(this, new ADXSendMessageEventArgs(message, wParam, lParam))));
        }

        internal static string HostName(ADXOfficeHostApp host) { return host == ADXOfficeHostApp.ohaExcel ? "Excel" : host.ToString().Substring(3); }

        private static string KeyFor(Type t, ADXOfficeHostApp host)
        {
            object[] a = t.GetCustomAttributes(typeof(ProgIdAttribute), false);
            return @"Software\Microsoft\Office\" + HostName(host) + @"\Addins\" + (a.Length > 0 ? ((ProgIdAttribute)a[0]).Value : t.FullName);
        }

        public static void ADXRegister(Type t) { Register(t, true); }
        public static void ADXUnregister(Type t) { Register(t, false); }

        private static void Register(Type t, bool register)
        {
            ADXAddinModule m = (ADXAddinModule)Activator.CreateInstance(t);
            foreach (ADXOfficeHostApp h in Enum.GetValues(typeof(ADXOfficeHostApp)))
            {
                if ((m.SupportedApps & h) == 0) continue;
                if (!register) { Registry.CurrentUser.DeleteSubKeyTree(KeyFor(t, h), false); continue; }
                using (RegistryKey k = Registry.CurrentUser.CreateSubKey(KeyFor(t, h)))
                {
                    k.SetValue("FriendlyName", m.AddinName ?? t.Name);
                    k.SetValue("Description", m.Description ?? "");
                    k.SetValue("LoadBehavior", 3, RegistryValueKind.DWord);
                }
            }
            if (!register) m.UninstallControls();
            m.Dispose();
        }

        // Host side: OnConnection. The host's major version is read from its Version, as Office reports it.
        public void Connect(object hostApplication, ADXOfficeHostApp host)
        {
            if ((SupportedApps & host) == 0) throw new NotSupportedException(host + " is not supported by " + AddinName);
            CurrentInstance = this;
            HostApplication = hostApplication;
            Host = host;
            object v = hostApplication.GetType().InvokeMember("Version", System.Reflection.BindingFlags.GetProperty, null, hostApplication, null);
            HostMajorVersion = int.Parse(Convert.ToString(v).Split('.')[0]);
            sync = new Control();
            sync.CreateControl();
            AddinInitialize?.Invoke(this, EventArgs.Empty);
            foreach (ADXPaneManager m in Managers) if (m.Host == host) m.RaiseInitialize();
            if (HostMajorVersion >= 12)
            {
                ADXRibbonBeforeLoadEventArgs e = new ADXRibbonBeforeLoadEventArgs { Xml = ADXRibbonTab.BuildXml(this, host) };
                OnRibbonBeforeLoad?.Invoke(this, e);
                RibbonXml = e.Xml;
            }
        }

        public void StartupComplete() { AddinStartupComplete?.Invoke(this, EventArgs.Empty); }

        public void BeginShutdown()
        {
            if (Host == ADXOfficeHostApp.ohaOutlook)
                foreach (object c in Components()) (c as ADXOutlookAppEvents)?.RaiseQuit(this);
            AddinBeginShutdown?.Invoke(this, EventArgs.Empty);
        }

        public void Disconnect()
        {
            AddinFinalize?.Invoke(this, EventArgs.Empty);
            sync.Dispose();
            HostApplication = null;
        }

        // Host side: the user picks another colour scheme.
        public void ChangeColorScheme(OfficeColorScheme scheme)
        {
            if (scheme == OfficeColorScheme) return;
            OfficeColorScheme = scheme;
            OfficeColorSchemeChanged?.Invoke(this, scheme);
            foreach (ADXHostWindow w in Windows) w.ApplyScheme();
        }

        // Host side: a key the host passes on to add-ins that handle shortcuts; true when the add-in took it.
        internal bool KeyDown(Keys keyData)
        {
            if (!HandleShortcuts || OnKeyDown == null) return false;
            ADXKeyDownEventArgs e = new ADXKeyDownEventArgs((keyData & Keys.Control) != 0, (int)(keyData & Keys.KeyCode));
            OnKeyDown(this, e);
            return e.Handled;
        }

        internal IEnumerable<object> Components()
        {
            IContainer c = GetContainer();
            if (c != null) foreach (IComponent o in c.Components) yield return o;
        }

        protected override void Dispose(bool disposing)
        {
            if (CurrentInstance == this) CurrentInstance = null;
            base.Dispose(disposing);
        }
    }

    public class ADXOutlookAppEvents : Component
    {
        public ADXOutlookAppEvents(IContainer container) { container.Add(this); }
        public event EventHandler Quit;
        internal void RaiseQuit(object sender) { Quit?.Invoke(sender, EventArgs.Empty); }
    }
}
