using Galsarel.General.Interfaces;

namespace Galsarel.General.Utilities
{
    /// <summary>
    /// Name/value pair behind ITag. Both properties stay null until they are assigned.
    /// </summary>
    public class Tag : ITag
    {
        public Tag()
        { }
        /// <summary>
        /// The tag name (property name)
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The tag data (property value)
        /// </summary>
        public object Data { get; set; }
    }
}
