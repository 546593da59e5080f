using Galsarel.General.Interfaces;
using Galsarel.General.Utilities;

namespace Galsarel.General.Content
{
    /// <summary>
    /// A content item's own tags, such as its file name.
    /// </summary>
    public class GeneralProperties : IGeneralProperties
    {
        public const string TagFileName = "FileName";
        public const string TagFileExtension = "FileExtension";

        private readonly TagCollection m_tags = new TagCollection();

        public ITagCollection Tags { get { return m_tags; } }

        public ITag this[string key] { get { return m_tags[key]; } }
    }
}
