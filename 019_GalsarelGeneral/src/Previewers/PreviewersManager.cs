using System.Collections.Generic;

namespace Galsarel.General.Previewers
{
    /// <summary>
    /// The preview handlers known for file extensions. Nothing is known until registration data
    /// is loaded.
    /// </summary>
    public class PreviewersManager
    {
        private static readonly PreviewersManager s_instance = new PreviewersManager();
        private RegistrationData m_data = new RegistrationData();

        public static PreviewersManager Instance { get { return s_instance; } }

        public bool PreviewersLoaded { get; private set; }

        public Dictionary<string, ExtensionInfo> Extensions { get { return m_data.Extensions; } }

        public ExtensionInfo this[string extension] { get { return m_data.Extensions[extension]; } }
    }
}
