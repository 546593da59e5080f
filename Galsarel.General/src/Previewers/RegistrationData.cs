/*
 * Holds preview handler registration data: handlers and file extensions, each kept in a dictionary
 * keyed by string, with every extension entry pointing to its handler.
 */
using System.Collections.Generic;

namespace Galsarel.General.Previewers
{
    public class RegistrationData
    {
        public Dictionary<string, PreviewHandlerInfo> Handlers = new Dictionary<string, PreviewHandlerInfo>();
        public Dictionary<string, ExtensionInfo> Extensions = new Dictionary<string, ExtensionInfo>();
    }

    public class PreviewHandlerInfo
    {
        public string Name;
        public string ID;
        public string FileType;

        /// <summary>
        /// Shows Name, or falls back to ID when Name is null or empty.
        /// </summary>
        public override string ToString()
        {
            if (string.IsNullOrEmpty(Name))
            {
                return ID;
            }
            else
            {
                return Name;
            }       
        }


    }

    public class ExtensionInfo
    {
        public string Extension;
        public PreviewHandlerInfo Handler;

        public override string ToString()
        {
            return Extension;
        }

    }
}
