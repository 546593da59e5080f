// Stand-in for the Office host's ribbon and task pane types (Microsoft.Office.Core), VSTO's custom task panes
// (Microsoft.Office.Tools), VSTO's Outlook add-in base (Microsoft.Office.Tools.Outlook) and Word's
// Document.SaveAs (Microsoft.Office.Interop.Word): only what the add-in uses.
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
    public enum MsoCTPDockPosition { msoCTPDockPositionRight = 2 }
    public interface IRibbonExtensibility { string GetCustomUI(string RibbonID); }
    public interface IRibbonControl { string Id { get; } dynamic Context { get; } string Tag { get; } }
    public interface IRibbonUI { void Invalidate(); void InvalidateControl(string ControlID); void InvalidateControlMso(string ControlID); }
    public interface CommandBar { }
}

namespace Microsoft.Office.Interop.Word
{
    public enum WdSaveFormat { wdFormatPDF = 17 }
    public interface Document { void SaveAs(object FileName = null, object FileFormat = null); }
}

namespace Microsoft.Office.Core
{
    /// <summary>Office's own (COM) task pane, which VSTO's wraps; the add-in names the type and uses none of its members.</summary>
    public interface CustomTaskPane { }
}

namespace Microsoft.Office.Tools
{
    /// <summary>VSTO's task pane that hosts a control beside the explorer; VisibleChanged follows Visible, whoever sets it (the user closing it too).</summary>
    public interface CustomTaskPane { bool Visible { get; set; } Microsoft.Office.Core.MsoCTPDockPosition DockPosition { get; set; } event System.EventHandler VisibleChanged; }

    /// <summary>VSTO's task panes of the add-in: a list that Add fills, in memory.</summary>
    public class CustomTaskPaneCollection : List<CustomTaskPane>
    {
        public CustomTaskPane Add(System.Windows.Forms.UserControl control, string title)
        {
            var pane = new TaskPane();
            Add(pane);
            return pane;
        }

        class TaskPane : CustomTaskPane
        {
            private bool _visible;
            public bool Visible
            {
                get { return _visible; }
                set
                {
                    if (_visible == value)
                        return;
                    _visible = value;
                    VisibleChanged?.Invoke(this, System.EventArgs.Empty);
                }
            }
            public Microsoft.Office.Core.MsoCTPDockPosition DockPosition { get; set; }
            public event System.EventHandler VisibleChanged;
        }
    }
}

namespace Microsoft.Office.Tools.Outlook
{
    /// <summary>
    /// VSTO's base of an Outlook add-in. The runtime hands it the application and the task panes,
    /// asks it for its ribbon (RequestService) and raises Startup and Shutdown (OnStartup, OnShutdown).
    /// </summary>
    public abstract class OutlookAddInBase
    {
        public Microsoft.Office.Interop.Outlook.Application Application { get; set; }
        public CustomTaskPaneCollection CustomTaskPanes { get; set; }

        public event System.EventHandler Startup;
        public event System.EventHandler Shutdown;

        protected virtual Microsoft.Office.Core.IRibbonExtensibility CreateRibbonExtensibilityObject() => null;

        public object RequestService(System.Guid serviceGuid) =>
            serviceGuid == typeof(Microsoft.Office.Core.IRibbonExtensibility).GUID ? CreateRibbonExtensibilityObject() : null;

        public void OnStartup() => Startup?.Invoke(this, System.EventArgs.Empty);
        public void OnShutdown() => Shutdown?.Invoke(this, System.EventArgs.Empty);
    }
}
