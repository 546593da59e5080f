using System;
using Galsarel.Outlook.Interfaces;

namespace Galsarel.Outlook
{
    /// <summary>The user's mail account as Outlook's session names it.</summary>
    public class AccountInfo
    {
        private static Microsoft.Office.Interop.Outlook.Recipient s_currentUser;

        public string UserEmail { get { return CurrentUser.Address; } }
        public string UserName { get { return CurrentUser.Name; } }
        public string MachineName { get { return Environment.MachineName; } }

        /// <summary>The current user of Outlook's session, read the first time it is asked for.</summary>
        private static Microsoft.Office.Interop.Outlook.Recipient CurrentUser
        {
            get
            {
                if (s_currentUser == null)
                    RefreshMailAccounts();
                return s_currentUser;
            }
        }

        /// <summary>Reads the current user of Outlook's session again.</summary>
        public static void RefreshMailAccounts()
        {
            s_currentUser = HostAddIn.GetMapiSession().CurrentUser;
        }
    }
}
