namespace Galsarel.General.Controls
{
    /// <summary>
    /// Used for testing Canvas nodes.
    /// </summary>
    internal class LocationTagDataDummy : LocationTagData
    {
        #region Privates

        /// <summary>
        /// Specifies if the node IsDummy
        /// </summary>
        const bool isDummy = true;

        #endregion

        #region IsDummy

        /// <summary>
        /// Specifies IsDummy
        /// </summary>
        public bool IsDummy
        {
            get
            {
                // Always true; instances of this LocationTagData subclass are placeholders used
                // for testing.
                return isDummy;
            }
        }

        #endregion
    }
}
