using System;
using Microsoft.Office.Interop.Outlook;

namespace Galsarel.AddIn
{
    /// <summary>
    /// The add-in class Outlook loads: it gives Outlook the add-in's ribbon, starts the add-in,
    /// joins each explorer's activation to it and shuts it down with Outlook.
    /// </summary>
    public class MyAddIn : Microsoft.Office.Tools.Outlook.OutlookAddInBase
    {
        private readonly AddIn m_addIn = new AddIn();

        public MyAddIn()
        {
            Startup += MyAddIn_Startup;
            Shutdown += (sender, e) => m_addIn.Shutdown();
        }

        protected override Microsoft.Office.Core.IRibbonExtensibility CreateRibbonExtensibilityObject()
        {
            return m_addIn.Ribbon.Ribbon;
        }

        private void MyAddIn_Startup(object sender, EventArgs e)
        {
            foreach (Explorer explorer in Application.Explorers)
                Explorers_NewExplorer(explorer);
            Application.Explorers.NewExplorer += Explorers_NewExplorer;
            m_addIn.Startup(Application, CustomTaskPanes);
        }

        private void Explorers_NewExplorer(Explorer explorer)
        {
            ((ExplorerEvents_10_Event)explorer).Activate += m_addIn.ExplorerActivated;
        }
    }
}
