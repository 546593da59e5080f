using Galsarel.General.Interfaces;
using Galsarel.General.Utilities;

namespace Galsarel.General
{
    /// <summary>
    /// A content item's tags (file name, extension, the view's fields), and the names of the
    /// tags every item may carry.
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
