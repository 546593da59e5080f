/*
 * Every minute this samples process memory figures and content item counts, writes them to the
 * debug log under the memory tag and, if enabled, appends them as XML to a file made for this run.
 * StartSystemDiagnostics creates one static instance, starts a repeating timer and registers for
 * the application-exit message. Each tick runs LogSystemDiagnostics, which gets the sample from
 * GetDiagnosticsSample and GetContentManagerStatus, logs it and may pass it to
 * CreateXmlDiagnosticsSample. ReleaseSystemDiagnostics writes the closing root tag and tears the
 * timer down; it is called directly or when the application exits.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Timers;
using System.Windows.Threading;
using System.Xml.Linq;
using Galsarel.Diagnostics.Client;
using Galsarel.General;
using Galsarel.General.Configuration;
using Galsarel.General.Interfaces;
using Galsarel.General.Interfaces.Enums;
using Galsarel.General.Messenger;
using Galsarel.Hermes.Interfaces;
using Galsarel.Outlook.Interfaces;

namespace Galsarel.AddIn
{
    public class SystemDiagnostics
    {
        /// <summary>
        /// The single running instance. Null means diagnostics are stopped, and both Start and
        /// Release use it as their guard.
        /// </summary>
        private static SystemDiagnostics m_instance;
        private Timer m_diagnosticsTimer;
        /// <summary>
        /// 60000 ms gives one sample per minute.
        /// </summary>
        private readonly double m_intervalInMs = 60000d;
        private readonly string m_diagnosticsXmlFolderPath = Path.Combine(AppSettings.WorkingFolder, "Diagnostics");
        private readonly string m_diagnosticsXmlFileFormat = "Diagnostics-{0}.xml";
        /// <summary>
        /// Set only when XML output is enabled, and read later by the per-sample and release
        /// writes.
        /// </summary>
        private string m_diagnosticsXmlPath;
        /// <summary>
        /// Read once at start from the WriteDiagnosticsToXml local setting, which defaults to
        /// false.
        /// </summary>
        private bool m_shouldWriteToXml;

        private SystemDiagnostics()
        {
            // Prevent instantiation.
        }

        /// <summary>
        /// A second call while diagnostics are running does nothing, because the instance already
        /// exists.
        /// </summary>
        public static void StartSystemDiagnostics()
        {
            if (m_instance == null)
            {
                m_instance = new SystemDiagnostics();

                // The timer is created disabled and started only after the Elapsed handler is
                // attached. AutoReset repeats the tick every interval, and System.Timers raises
                // Elapsed on a thread-pool thread, not the dispatcher.
                m_instance.m_diagnosticsTimer = new Timer
                {
                    Interval = m_instance.m_intervalInMs,
                    AutoReset = true,
                    Enabled = false
                };

                m_instance.m_diagnosticsTimer.Elapsed += m_instance.LogSystemDiagnostics;
                m_instance.m_diagnosticsTimer.Start();

                // Registration uses the dispatcher of the calling thread, and the handler acts
                // only on ApplicationExited.
                ViewMessenger.Register(m_instance.MessageReceived,
                    Dispatcher.CurrentDispatcher, ViewMessage.ApplicationExited);

                m_instance.m_shouldWriteToXml = LocalSettings.Value<bool>("WriteDiagnosticsToXml", false);

                if (m_instance.m_shouldWriteToXml)
                {
                    // Create a Diagnostics XML file specific to running this application.
                    Directory.CreateDirectory(m_instance.m_diagnosticsXmlFolderPath);
                    // The name has one-second resolution; a start at 14:05:09 gives a name ending
                    // in -14-05-09.xml. File.CreateText replaces any existing file with the same
                    // name.
                    m_instance.m_diagnosticsXmlPath = Path.Combine(m_instance.m_diagnosticsXmlFolderPath,
                        string.Format(m_instance.m_diagnosticsXmlFileFormat,
                            DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")));

                    // Create the file with a Root element, which will contain the diagnostics data.
                    using (StreamWriter sw = File.CreateText(m_instance.m_diagnosticsXmlPath))
                    {
                        sw.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                        // Root is left open on purpose so samples can be appended under it. The
                        // matching closing tag is written only by ReleaseSystemDiagnostics.
                        sw.WriteLine(@"<Root>");
                        sw.Flush();
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing if diagnostics were never started or were already released.
        /// </summary>
        public static void ReleaseSystemDiagnostics()
        {
            if (m_instance != null)
            {
                if (m_instance.m_shouldWriteToXml)
                {
                    // Close the root element in the Diagnostics XML file.
                    using (StreamWriter sw = new StreamWriter(m_instance.m_diagnosticsXmlPath, true))
                    {
                        sw.WriteLine(@"</Root>");
                        sw.Flush();
                    }
                }

                // The timer is stopped before the handler is removed. Clearing the instance lets a
                // later Start build a fresh timer and a new file.
                m_instance.m_diagnosticsTimer.Stop();
                m_instance.m_diagnosticsTimer.Elapsed -= m_instance.LogSystemDiagnostics;
                m_instance.m_diagnosticsTimer = null;
                m_instance = null;
            }
        }

        private void LogSystemDiagnostics(object sender, ElapsedEventArgs e)
        {
            Dictionary<string, Dictionary<string, object>> diagnosticsSample =
                this.GetDiagnosticsSample();

            this.LogDebugWithMemoryTag("=============================================================");
            this.LogDebugWithMemoryTag("===                     SYSTEM STATUS                     ===");
            this.LogDebugWithMemoryTag("=============================================================");

            foreach (KeyValuePair<string, Dictionary<string, object>> sample in diagnosticsSample)
            {
                this.LogDebugWithMemoryTag("+++ {0}", sample.Key);

                foreach (KeyValuePair<string, object> item in sample.Value)
                {
                    // {1,15:#,#} right-aligns the value in 15 characters with group separators, so
                    // 123456789 shows as "    123,456,789 = Working Set 64". With this pattern a
                    // value of 0 prints as blanks only.
                    this.LogDebugWithMemoryTag("+++ {1,15:#,#} = {0}", item.Key, item.Value);
                }
            }

            this.LogDebugWithMemoryTag("============================================================");

            if (m_shouldWriteToXml)
            {
                this.CreateXmlDiagnosticsSample(diagnosticsSample);
            }
        }

        /// <summary>
        /// Builds two sections in a fixed order. Their keys become both the log headings and the
        /// XML element names.
        /// </summary>
        private Dictionary<string, Dictionary<string, object>> GetDiagnosticsSample()
        {
            Dictionary<string, Dictionary<string, object>> diagnostics = new Dictionary<string, Dictionary<string, object>>();

            Dictionary<string, object> systemStatus = new Dictionary<string, object>();
            // Process figures are a snapshot taken at this call and are given in bytes.
            // GetTotalMemory(false) reads the managed heap size without forcing a collection.
            Process proc = Process.GetCurrentProcess();
            systemStatus.Add("Working Set 64", proc.WorkingSet64);
            systemStatus.Add("Virtual Memory Size 64", proc.VirtualMemorySize64);
            systemStatus.Add("Private Memory Size 64", proc.PrivateMemorySize64);
            systemStatus.Add("Paged System Memory Size 64", proc.PagedSystemMemorySize64);
            systemStatus.Add("Paged Memory Size 64", proc.PagedMemorySize64);
            systemStatus.Add("Nonpaged System Memory Size 64", proc.NonpagedSystemMemorySize64);
            systemStatus.Add("Handle Count", proc.HandleCount);
            systemStatus.Add(".Net Total Memory", GC.GetTotalMemory(false));
            diagnostics.Add("SYSTEM STATUS", systemStatus);

            int pstDocumentItemCount;
            int pstFolderItemCount;
            int syncEngineItemCount;
            int pstDocumentStoreItemCount;
            int pstFolderStoreItemCount;
            int syncEngineStoreItemCount;

            this.GetContentManagerStatus(out pstDocumentItemCount, out pstFolderItemCount,
                out syncEngineItemCount, out pstDocumentStoreItemCount, out pstFolderStoreItemCount,
                out syncEngineStoreItemCount);

            Dictionary<string, object> contentManagerStatus = new Dictionary<string, object>();
            contentManagerStatus.Add("Total Content Items",
                ContentManager.Instance.RawItems.Count);
            contentManagerStatus.Add("Containing a PSTDocument Item",
                pstDocumentItemCount);
            contentManagerStatus.Add("Containing a PSTFolder Item",
                pstFolderItemCount);
            contentManagerStatus.Add("Containing a SyncEngine Item",
                syncEngineItemCount);
            contentManagerStatus.Add("Total PSTDocument Store Items",
                pstDocumentStoreItemCount);
            contentManagerStatus.Add("Total PSTFolder Store Items",
                pstFolderStoreItemCount);
            contentManagerStatus.Add("Total SyncEngine Store Items",
                syncEngineStoreItemCount);
            diagnostics.Add("CONTENT MANAGER STATUS", contentManagerStatus);

            return diagnostics;
        }

        /// <summary>
        /// Makes one pass over RawItems. One item can count toward several storage types. For each
        /// type, the "item" counter counts items that contain that storage, and the "store" counter
        /// counts only those whose stored object is not released. For example, an item holding a
        /// released PSTDocument and a live PSTFolder adds 1 to both item counts but only to
        /// pstFolderStoreItemCount.
        /// </summary>
        private void GetContentManagerStatus(out int pstDocumentItemCount, out int pstFolderItemCount,
           out int syncEngineItemCount, out int pstDocumentStoreItemCount, out int pstFolderStoreItemCount,
           out int syncEngineStoreItemCount)
        {
            pstDocumentItemCount = 0;
            pstFolderItemCount = 0;
            syncEngineItemCount = 0;
            pstDocumentStoreItemCount = 0;
            pstFolderStoreItemCount = 0;
            syncEngineStoreItemCount = 0;

            foreach (KeyValuePair<object, IContentItem> item in ContentManager.Instance.RawItems)
            {
                if (item.Value.Contains(StorageTypes.PSTDocument))
                {
                    pstDocumentItemCount++;

                    // The cast expects the stored object under PSTDocument to implement
                    // IPSTDocument; the PSTFolder and SyncEngineStore casts below work the same
                    // way.
                    if (!((IPSTDocument)item.Value[StorageTypes.PSTDocument]).IsReleased)
                    {
                        pstDocumentStoreItemCount++;
                    }
                }

                if (item.Value.Contains(StorageTypes.PSTFolder))
                {
                    pstFolderItemCount++;

                    if (!((IPSTFolder)item.Value[StorageTypes.PSTFolder]).IsReleased)
                    {
                        pstFolderStoreItemCount++;
                    }
                }

                if (item.Value.Contains(StorageTypes.SyncEngineStore))
                {
                    syncEngineItemCount++;

                    if (!((ISyncEngineItem)item.Value[StorageTypes.SyncEngineStore]).IsReleased)
                    {
                        syncEngineStoreItemCount++;
                    }
                }
            }
        }

        private void LogDebugWithMemoryTag(string format, params object[] parameters)
        {
            LoggingManager.Instance.Debug(DebugTags.Memory, format, parameters);
        }

        /// <summary>
        /// Produces one Sample element with a Timestamp attribute and one child element per
        /// section, each holding one element per value.
        /// </summary>
        private void CreateXmlDiagnosticsSample(Dictionary<string, Dictionary<string, object>> sample)
        {
            // Convert diagnostics to XML.
            XElement root = new XElement("Sample");
            root.Add(new XAttribute("Timestamp", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.ffff")));

            foreach (KeyValuePair<string, Dictionary<string, object>> section in sample)
            {
                // XML names cannot contain spaces, so "SYSTEM STATUS" becomes SYSTEM_STATUS.
                XElement sectionElement = new XElement(section.Key.Replace(' ', '_'));

                foreach (KeyValuePair<string, object> entry in section.Value)
                {
                    // The leading underscore keeps keys such as ".Net Total Memory" valid as XML
                    // names, since a name cannot start with a period. That key becomes
                    // _.Net_Total_Memory.
                    string element = "_" + entry.Key.Replace(' ', '_');
                    sectionElement.Add(new XElement(element, entry.Value));
                }

                root.Add(sectionElement);
            }

            // Write XML diagnostics to file.
            try
            {
                // Append mode places each sample after earlier ones and before the closing Root
                // written at release.
                using (StreamWriter sw = new StreamWriter(m_diagnosticsXmlPath, true))
                {
                    sw.Write(root.ToString());
                    sw.WriteLine();
                    sw.Flush();
                }
            }
            catch (Exception e)
            {
                // Write failures are logged instead of rethrown, so a failed write does not end
                // sampling.
                LoggingManager.Instance.Debug(DebugTags.Memory, e,
                    "Error occurred while trying to write diagnostics to XML file.");
            }
        }

        /// <summary>
        /// Releases diagnostics when the application exits, which also closes the XML file's root
        /// element.
        /// </summary>
        private void MessageReceived(object sender, ViewMessageEventArgs e)
        {
            if (e.Message == ViewMessage.ApplicationExited)
            {
                SystemDiagnostics.ReleaseSystemDiagnostics();
            }
        }
    }
}
