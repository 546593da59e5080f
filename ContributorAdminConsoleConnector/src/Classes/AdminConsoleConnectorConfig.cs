namespace ContributorAdminConsoleConnector.Classes
{
    /// <summary>
    /// QuasadexConnector.xml: &lt;AdminConsoleConnectorConfig&gt;&lt;URL&gt;admin site&lt;/URL&gt;&lt;/AdminConsoleConnectorConfig&gt;
    /// </summary>
    public class AdminConsoleConnectorConfig
    {
        /// <summary>
        /// Read from the URL element; it stays null unless the configuration sets it.
        /// </summary>
        public string URL { get; set; }
    }
}
