/*
 * Restarts a running Outlook instance on the "Restart" command. It attaches to the live
 * Outlook.Application and calls Close with a save prompt on each open inspector. Only if none
 * remain open does it ask every outlook process to close, then launch Outlook again from the given
 * path or "Outlook.exe".
 */
using Microsoft.Office.Interop.Outlook;
using System.Runtime.InteropServices;
using Application = Microsoft.Office.Interop.Outlook.Application;

namespace Galsarel.Util.Automation
{
    class Program
    {
        static void Main(string[] args)
        {
            if (args.Length >= 1)
            {
                // Only "Restart" is acted on; a second argument is taken as the executable path,
                // while three or more arguments pass null and fall back to "Outlook.exe".
                if (args[0] == "Restart")
                {
                    RestartOutlook(args.Length == 2 ? args[1] : null);
                }
            }
        }

        static void RestartOutlook(string path = null)
        {
            _Application app = null;
            _Inspector inspector = null;
            Inspectors inspectors = null;
            bool outlookClosed = false;

            using (var container = new OutlookOnline.ComContainer())
            {
                app = Marshal.GetActiveObject("Outlook.Application") as Application;
                container.Add(app);
                inspectors = app.Inspectors;
                container.Add(inspectors);

                // Counts down from Count to 1 because the collection is 1-based, so a closed
                // inspector leaving it never shifts the indexes still to be visited.
                for (int i = inspectors.Count; i >= 1; i--)
                {
                    inspector = inspectors[i];
                    container.Add(inspector);
                    inspector.Close(OlInspectorClose.olPromptForSave);
                }

                // Any inspector still open after its Close call keeps Count above zero, and then
                // Outlook is neither closed nor restarted.
                if (inspectors.Count == 0)
                {
                    outlookClosed = true;
                    var outlook = System.Diagnostics.Process.GetProcessesByName("outlook");
                    foreach (var proc in outlook)
                    {
                        // CloseMainWindow only posts a close request to the main window, and Close
                        // frees this Process object, so neither forces Outlook to exit.
                        proc.CloseMainWindow();
                        proc.Close();
                    }
                }
            }

            if (outlookClosed)
            {
                if (path != null)
                {
                    System.Diagnostics.Process.Start(path);
                }
                else
                {
                    System.Diagnostics.Process.Start("Outlook.exe");
                }
            }
        }
    }
}
