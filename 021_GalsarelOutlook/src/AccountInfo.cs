using System;
using Galsarel.Outlook.Interfaces;

namespace Galsarel.Outlook
{
    /// <summary>The user's mail account as Outlook's session names it.</summary>
    public class AccountInfo
    {
        private static Microsoft.Office.Interop.Outlook.Recipient s_currentUser;

        public string UserEmail { get { return s_currentUser?.Address; } }
        public string UserName { get { return s_currentUser?.Name; } }
        public string MachineName { get { return Environment.MachineName; } }

        /// <summary>Reads the current user of Outlook's session again.</summary>
        public static void RefreshMailAccounts()
        {
            s_currentUser = HostAddIn.GetMapiSession().CurrentUser;
        }
    }
}
