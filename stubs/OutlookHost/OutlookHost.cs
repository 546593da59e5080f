// Stand-in for Outlook's add-in host (Office loading a VSTO add-in): creates the Outlook
// application object (the Outlook stand-in), loads the add-in's start class, asks it for its
// ribbon and that ribbon for its XML by ribbon id, calls the ribbon's onLoad, starts the add-in,
// activates an explorer, calls the ribbon's callbacks by control id, and shuts the add-in down.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Tools;
using Outlook.StandIn;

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

    /// <summary>The host's part: one add-in in one Outlook session.</summary>
    public class Host
    {
        public static readonly string[] RibbonIds = { "Microsoft.Outlook.Explorer", "Microsoft.Outlook.Mail.Compose", "Microsoft.Outlook.Mail.Read" };

        public OutlookApplication Application { get; } = new OutlookApplication();
        public CustomTaskPaneCollection TaskPanes { get; } = new CustomTaskPaneCollection();
        public RibbonUI RibbonUI { get; } = new RibbonUI();
        public Galsarel.AddIn.AddIn AddIn { get; private set; }
        public IRibbonExtensibility Ribbon { get; private set; }

        /// <summary>The ribbon XML by ribbon id, as the ribbon served it.</summary>
        public Dictionary<string, string> CustomUI { get; } = new Dictionary<string, string>();

        /// <summary>Loads the add-in, takes its ribbon and calls the ribbon's onLoad, then starts the add-in.</summary>
        public void Start()
        {
            AddIn = (Galsarel.AddIn.AddIn)Activator.CreateInstance(typeof(Galsarel.AddIn.AddIn));
            Ribbon = AddIn.Ribbon.Ribbon;
            foreach (string ribbonId in RibbonIds)
                CustomUI[ribbonId] = Ribbon.GetCustomUI(ribbonId);
            string onLoad = CustomUI.Values.Where(xml => !string.IsNullOrEmpty(xml))
                .Select(xml => (string)XDocument.Parse(xml).Root.Attribute("onLoad")).FirstOrDefault(name => name != null);
            if (onLoad != null)
                Call(onLoad, RibbonUI);
            // Outlook's add-ins run with a WPF application object; Mono has no WPF.
            if (Type.GetType("Mono.Runtime") == null)
                WpfApplication.EnsureCreated();
            AddIn.Startup(Application, TaskPanes);
            Application.Explorers.Add(Application.Session.GetDefaultFolder(OlDefaultFolders.olFolderInbox));
            AddIn.ExplorerActivated();
        }

        /// <summary>
        /// Calls the callbacks the ribbon XML names for the control with this id (getLabel,
        /// getVisible, getEnabled, onAction ...) and returns what each gave.
        /// </summary>
        public Dictionary<string, object> CallControl(string controlId)
        {
            var results = new Dictionary<string, object>();
            var control = new RibbonControl { Id = controlId, Context = Application.ActiveExplorer() };
            foreach (string xml in CustomUI.Values.Where(x => !string.IsNullOrEmpty(x)))
            {
                var element = XDocument.Parse(xml).Descendants().FirstOrDefault(e => (string)e.Attribute("id") == controlId);
                if (element == null)
                    continue;
                control.Tag = (string)element.Attribute("tag");
                foreach (var callback in element.Attributes().Where(a => a.Name.LocalName.StartsWith("get") || a.Name.LocalName == "onAction"))
                {
                    bool pressedArgument = callback.Name.LocalName == "onAction" && element.Name.LocalName == "toggleButton";
                    results[callback.Name.LocalName] = pressedArgument ? Call(callback.Value, control, true) : Call(callback.Value, control);
                }
                break;
            }
            return results;
        }

        public void Stop()
        {
            AddIn.Shutdown();
        }

        /// <summary>What the add-in's callbacks threw: Office does not stop for them, it reports them as add-in errors.</summary>
        public List<string> CallbackErrors { get; } = new List<string>();

        private object Call(string method, params object[] args)
        {
            MethodInfo info = Ribbon.GetType().GetMethods().First(m => m.Name == method && m.GetParameters().Length == args.Length);
            try
            {
                return info.Invoke(Ribbon, args);
            }
            catch (TargetInvocationException ex)
            {
                CallbackErrors.Add(method + ": " + ex.InnerException.Message);
                return null;
            }
        }
    }

    /// <summary>The WPF application object Outlook's add-ins share, made when none exists.</summary>
    static class WpfApplication
    {
        public static void EnsureCreated()
        {
            if (System.Windows.Application.Current == null)
                new System.Windows.Application { ShutdownMode = System.Windows.ShutdownMode.OnExplicitShutdown };
        }
    }

    public static class Program
    {
        /// <summary>OutlookHost.exe [control id ...]: starts the add-in, calls each control's callbacks, shuts down.</summary>
        [STAThread]
        public static int Main(string[] args)
        {
            var host = new Host();
            host.Start();
            foreach (var ribbon in host.CustomUI)
                Console.WriteLine("{0}: {1}", ribbon.Key, string.IsNullOrEmpty(ribbon.Value) ? "no ribbon XML" : ribbon.Value.Length + " characters of ribbon XML");
            Console.WriteLine("Ribbon loaded; invalidated: {0}", string.Join(", ", host.RibbonUI.Invalidated));
            foreach (string controlId in args)
                foreach (var result in host.CallControl(controlId))
                    Console.WriteLine("{0}.{1} = {2}", controlId, result.Key, result.Value);
            foreach (string error in host.CallbackErrors)
                Console.WriteLine("Add-in error in {0}", error);
            host.Stop();
            return 0;
        }
    }
}
