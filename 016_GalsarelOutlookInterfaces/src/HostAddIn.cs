using System.Windows.Threading;
using System.Windows;
using System.Timers;

using Galsarel.Outlook.Interfaces;


namespace Galsarel.Outlook.Interfaces
{
    using Outlook = Microsoft.Office.Interop.Outlook;

    /// <summary>
    /// Static holder shared across the add-in; every member is static, so all code sees one host
    /// application and one set of window collections.
    /// </summary>
    public class HostAddIn
    {

        public static Outlook.Explorer m_ActiveExplorer;
        public static Outlook.Explorers m_Explorers;
        public static Outlook.Inspectors m_Inspectors;
       
         public static Outlook.Application m_Application;
        public static Outlook.Application Application
        {
            get
            {
                return m_Application;
            }
            // Assigning the application also caches its explorer and inspector collections and the
            // active explorer at that moment, and resets AllowMoves to false. A null value throws
            // when its members are read.
            set
            {
                m_Application = value;
                m_Explorers = value.Explorers;
                m_Inspectors = value.Inspectors;
                // Captured once here; it is not updated when the user switches windows.
                m_ActiveExplorer = value.ActiveExplorer();      
                AllowMoves = false;
            }
        }

        /// <summary>
        /// Reads m_Application, so it throws until Application has been set.
        /// </summary>
        public static Outlook.NameSpace GetMapiSession()
        {
            return m_Application.GetNamespace("MAPI");
        }
        public static Outlook.Explorers Explorers
        {
            get
            {
                return m_Explorers;
            }
        }

        public static Outlook.Inspectors Inspectors
        {
            get
            {
                return m_Inspectors;
            }
        }
        public static Outlook.Explorer ActiveExplorer
        {
            get
            {
                return m_ActiveExplorer;
            }
        }


    

        public static bool TrackEvents
        {
            get;
            set;
        }

     

        public static Dispatcher Dispatcher
        {
            get;
            set;
        }


        public static bool AllowMoves
        {
            get;
            set;
        }

        public static bool IsShuttingDown
        {
            get;
            set;
        }
    }
}
