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
                m_ActiveExplorer = value.ActiveExplorer();      
                AllowMoves = false;
            }
        }

        /// <summary>
        /// Called once at start-up on the add-in's UI thread: holds the host application and that
        /// thread's dispatcher, which the parts use to get back onto it.
        /// </summary>
        public static void Initialize(Outlook.Application application)
        {
            Application = application;
            Dispatcher = Dispatcher.CurrentDispatcher;
        }

        /// <summary>
        /// Called first at start-up: the add-in runs again in this host, so it is no longer
        /// shutting down (the flag can be left set by a previous run in the same process).
        /// </summary>
        public static void UpdateAddInRuntimeApplicability()
        {
            IsShuttingDown = false;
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
        /// <summary>
        /// The explorer the user works in now, read from the application each time, since the user
        /// can switch windows or open the first explorer after start-up.
        /// </summary>
        public static Outlook.Explorer ActiveExplorer
        {
            get
            {
                if (m_Application != null)
                {
                    m_ActiveExplorer = m_Application.ActiveExplorer();
                }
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
