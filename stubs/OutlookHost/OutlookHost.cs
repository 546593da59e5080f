// Stand-in for Outlook's add-in host (Office and the VSTO runtime loading an add-in): creates the
// Outlook application object (the Outlook stand-in) and the add-in's start class MyAddIn, asks it
// for its ribbon and that ribbon for its XML by ribbon id, raises Startup on its UI thread and runs
// that thread's WinForms message loop, opens an explorer, calls the ribbon's onLoad, calls the
// ribbon's callbacks by control id, and raises Shutdown.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Galsarel.AddIn;
using Galsarel.Outlook.Interfaces;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Tools;
using Outlook.StandIn;
using Forms = System.Windows.Forms;

namespace Galsarel.Stubs.OutlookHost
{
    /// <summary>Office's handle on a loaded ribbon: records what the add-in invalidates.</summary>
    public class RibbonUI : IRibbonUI
    {
        public readonly List<string> Invalidated = new List<string>();
        public void Invalidate() { Invalidated.Add("*"); }
        public void InvalidateControl(string ControlID) { Invalidated.Add(ControlID); }
        public void InvalidateControlMso(string ControlID) { Invalidated.Add(ControlID); }
    }

    /// <summary>The control Office hands to a ribbon callback.</summary>
    public class RibbonControl : IRibbonControl
    {
        public string Id { get; set; }
        public string Tag { get; set; }
        public dynamic Context { get; set; }
    }

    /// <summary>The host's part: one add-in in one Outlook session, on one UI thread.</summary>
    public class Host
    {
        public static readonly string[] RibbonIds = { "Microsoft.Outlook.Explorer", "Microsoft.Outlook.Mail.Compose", "Microsoft.Outlook.Mail.Read" };

        /// <summary>How long the host waits for Startup to register the settings the ribbon reads.</summary>
        public static readonly TimeSpan StartupLimit = TimeSpan.FromSeconds(60);

        public OutlookApplication Application { get; } = new OutlookApplication();
        public CustomTaskPaneCollection TaskPanes { get; } = new CustomTaskPaneCollection();
        public RibbonUI RibbonUI { get; } = new RibbonUI();
        public MyAddIn AddIn { get; private set; }
        public IRibbonExtensibility Ribbon { get; private set; }

        /// <summary>The ribbon XML by ribbon id, as the ribbon served it.</summary>
        public Dictionary<string, string> CustomUI { get; } = new Dictionary<string, string>();

        /// <summary>The ribbon layouts, with the content of each dynamic menu opened so far.</summary>
        private readonly List<XDocument> _layouts = new List<XDocument>();

        /// <summary>
        /// Runs one Outlook session on this thread's WinForms message loop: starts the add-in, and
        /// once the loop is idle, runs the session (the user's clicks), then shuts the add-in down
        /// and ends the loop.
        /// </summary>
        public void Run(Action session)
        {
            SynchronizationContext.SetSynchronizationContext(new MessageLoop(this));
            SynchronizationContext.Current.Post(async state =>
            {
                try
                {
                    await Start();
                }
                finally
                {
                    Forms.Application.Idle += Session;
                }
            }, null);
            Forms.Application.Run();

            void Session(object sender, EventArgs e)
            {
                Forms.Application.Idle -= Session;
                try
                {
                    session();
                }
                finally
                {
                    try
                    {
                        AddIn.OnShutdown();
                    }
                    catch (Exception ex)
                    {
                        Report("Shutdown", ex);
                    }
                    Forms.Application.ExitThread();
                }
            }
        }

        /// <summary>
        /// Loads the add-in and takes its ribbon, raises Startup, opens the explorer, and once
        /// Startup has registered the settings the ribbon reads, calls the ribbon's onLoad.
        /// </summary>
        private async Task Start()
        {
            AddIn = new MyAddIn { Application = Application, CustomTaskPanes = TaskPanes };
            Ribbon = (IRibbonExtensibility)AddIn.RequestService(typeof(IRibbonExtensibility).GUID);
            foreach (string ribbonId in RibbonIds)
            {
                CustomUI[ribbonId] = Ribbon.GetCustomUI(ribbonId);
                if (!string.IsNullOrEmpty(CustomUI[ribbonId]))
                    _layouts.Add(XDocument.Parse(CustomUI[ribbonId]));
            }
            AddIn.OnStartup();
            Application.Explorers.Add(Application.Session.GetDefaultFolder(OlDefaultFolders.olFolderInbox));
            // Ribbon_Load reads settings (LicenseKey) that Startup registers; right after that,
            // Startup turns the tracking of Outlook's events on.
            for (var waited = Stopwatch.StartNew(); !HostAddIn.TrackEvents && waited.Elapsed < StartupLimit; )
                await Task.Delay(50);
            string onLoad = _layouts.Select(layout => (string)layout.Root.Attribute("onLoad")).FirstOrDefault(name => name != null);
            if (onLoad != null)
                Call(onLoad, RibbonUI);
        }

        /// <summary>
        /// Calls the callbacks the ribbon XML names for the control with this id or idMso (getLabel,
        /// getVisible, getEnabled, getContent, onAction ...) with the context Office gives and
        /// returns what each gave. A dynamic menu's content joins the layout, so that its
        /// controls can be called too.
        /// </summary>
        public Dictionary<string, object> CallControl(string controlId)
        {
            var results = new Dictionary<string, object>();
            // Outlook's own controls are named by idMso.
            var element = _layouts.SelectMany(layout => layout.Descendants()).FirstOrDefault(e => (string)(e.Attribute("id") ?? e.Attribute("idMso")) == controlId);
            if (element == null)
                return results;
            var control = new RibbonControl { Id = controlId, Tag = (string)element.Attribute("tag"), Context = Context(element) };
            foreach (var callback in element.Attributes().Where(a => a.Name.LocalName.StartsWith("get") || a.Name.LocalName == "onAction"))
            {
                bool pressedArgument = callback.Name.LocalName == "onAction" && element.Name.LocalName == "toggleButton";
                results[callback.Name.LocalName] = pressedArgument ? Call(callback.Value, control, true) : Call(callback.Value, control);
            }
            if (results.TryGetValue("getContent", out object content) && content is string menu)
            {
                element.RemoveNodes();
                element.Add(XElement.Parse(menu));
            }
            return results;
        }

        /// <summary>
        /// The context Office hands a callback: the folder for the folder menu, its store for the
        /// store menu, the selection for an item menu, else the explorer.
        /// </summary>
        private object Context(XElement element)
        {
            Explorer explorer = Application.ActiveExplorer();
            string menu = (string)element.Ancestors().FirstOrDefault(e => e.Name.LocalName == "contextMenu")?.Attribute("idMso");
            return menu == "ContextMenuFolder" ? explorer.CurrentFolder
                : menu == "ContextMenuStore" ? explorer.CurrentFolder.Store
                : menu != null ? explorer.Selection : (object)explorer;
        }

        /// <summary>What the add-in threw: Office does not stop for it, it reports it as an add-in error.</summary>
        public List<string> AddInErrors { get; } = new List<string>();

        /// <summary>Reports an add-in error when it happens, naming the callback or event that threw, if any.</summary>
        private void Report(string where, Exception ex)
        {
            AddInErrors.Add((where ?? "") + ": " + ex.Message);
            Console.WriteLine(where == null ? "Add-in error: {1}" : "Add-in error in {0}: {1}", where, ex.Message);
        }

        /// <summary>
        /// The UI thread's message loop as Office runs it: what the add-in posts to the thread runs
        /// there, and what that throws is reported as an add-in error, not lost.
        /// </summary>
        private class MessageLoop : SynchronizationContext
        {
            private readonly SynchronizationContext _loop = new Forms.WindowsFormsSynchronizationContext();
            private readonly Host _host;

            public MessageLoop(Host host) { _host = host; }

            public override void Post(SendOrPostCallback d, object state)
            {
                _loop.Post(s =>
                {
                    try
                    {
                        d(s);
                    }
                    catch (Exception ex)
                    {
                        _host.Report(null, ex);
                    }
                }, state);
            }

            public override void Send(SendOrPostCallback d, object state) => _loop.Send(d, state);

            public override SynchronizationContext CreateCopy() => this;
        }

        private object Call(string method, params object[] args)
        {
            MethodInfo info = Ribbon.GetType().GetMethods().First(m => m.Name == method && m.GetParameters().Length == args.Length);
            try
            {
                return info.Invoke(Ribbon, args);
            }
            catch (TargetInvocationException ex)
            {
                Report(method, ex.InnerException);
                return null;
            }
        }
    }

    public static class Program
    {
        /// <summary>OutlookHost.exe [control id ...]: starts the add-in, calls each control's callbacks, shuts down.</summary>
        [STAThread]
        public static int Main(string[] args)
        {
            var host = new Host();
            host.Run(() =>
            {
                foreach (var ribbon in host.CustomUI)
                    Console.WriteLine("{0}: {1}", ribbon.Key, string.IsNullOrEmpty(ribbon.Value) ? "no ribbon XML" : ribbon.Value.Length + " characters of ribbon XML");
                Console.WriteLine("Ribbon loaded; invalidated: {0}", string.Join(", ", host.RibbonUI.Invalidated));
                foreach (string controlId in args)
                {
                    host.RibbonUI.Invalidated.Clear();
                    foreach (var result in host.CallControl(controlId))
                        Console.WriteLine("{0}.{1} = {2}", controlId, result.Key, result.Value);
                    if (host.RibbonUI.Invalidated.Count > 0)
                        Console.WriteLine("{0} invalidated: {1}", controlId, string.Join(", ", host.RibbonUI.Invalidated));
                }
            });
            return 0;
        }
    }
}
