namespace Galsarel.Diagnostics.Client
{
    /// <summary>
    /// The console identifiers sent with each analytics event; blank until the console supplies
    /// them, so the analytics fall back to the last stored settings.
    /// </summary>
    public class IdentityManager
    {
        private static IdentityManager m_instance = new IdentityManager();

        public static IdentityManager Instance
        {
            get { return m_instance; }
        }

        public string ConsoleOrgId { get; set; }
        public string ConsoleUserId { get; set; }
        public string ConsolePlanId { get; set; }
    }
}
