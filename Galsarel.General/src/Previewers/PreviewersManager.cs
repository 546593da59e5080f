/*
 * Builds, once per process, a map from lower-case file extension to the preview handler Windows
 * registers for it. Handler ids and names come from the machine's PreviewHandlers key, then each
 * dot-named key of the classes root is checked for a preview entry, joined to them by id.
 */
using System.Collections.Generic;
using Microsoft.Win32;

namespace Galsarel.General.Previewers
{
    /// <summary>
    /// The preview handlers known for file extensions: loaded once, on first use, from those that
    /// Windows registers (each handler's id and name, each extension's handler id).
    /// </summary>
    public class PreviewersManager
    {
        private const string PreviewHandlerKey = @"\shellex\{8895b1c6-b41f-4c1c-a562-0d564250836f}";
        /// <summary>
        /// Built by the static initializer, so the registry scan runs before first use; an
        /// exception there surfaces as a TypeInitializationException.
        /// </summary>
        private static readonly PreviewersManager s_instance = new PreviewersManager();
        private RegistrationData m_data = new RegistrationData();

        private PreviewersManager()
        {
            using (RegistryKey handlers = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\PreviewHandlers"))
            {
                foreach (string id in handlers?.GetValueNames() ?? new string[0])
                {
                    m_data.Handlers[id] = new PreviewHandlerInfo { ID = id, Name = handlers.GetValue(id) as string };
                }
            }
            foreach (string extension in Registry.ClassesRoot.GetSubKeyNames())
            {
                using (RegistryKey handler = extension.StartsWith(".") ? Registry.ClassesRoot.OpenSubKey(extension + PreviewHandlerKey) : null)
                {
                    if (handler != null)
                    {
                        PreviewHandlerInfo info;
                        // The entry's default value is the handler id; "" replaces a missing value
                        // because a null key would throw, and an unlisted id leaves Handler null.
                        m_data.Handlers.TryGetValue(handler.GetValue(null) as string ?? "", out info);
                        m_data.Extensions[extension.ToLower()] = new ExtensionInfo { Extension = extension.ToLower(), Handler = info };
                    }
                }
            }
            PreviewersLoaded = true;
        }

        public static PreviewersManager Instance { get { return s_instance; } }

        public bool PreviewersLoaded { get; private set; }

        public Dictionary<string, ExtensionInfo> Extensions { get { return m_data.Extensions; } }

        /// <summary>
        /// Throws KeyNotFoundException for an extension without an entry; keys are lower-case, so
        /// ".DOCX" finds nothing.
        /// </summary>
        public ExtensionInfo this[string extension] { get { return m_data.Extensions[extension]; } }
    }
}
