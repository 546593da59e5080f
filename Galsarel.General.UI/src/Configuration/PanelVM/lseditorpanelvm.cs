/*
 * Creates the settings editor on construction. AddCategories loads a new content view model, binds
 * a separate LSEditorContent panel to it, and exposes both; SaveAll forwards to the content view
 * model's SaveValues.
 */
using Galsarel.General.Configuration;
using System.Windows.Controls;
using Galsarel.General.UI.Configuration.ContentVM;
using Galsarel.General.UI.Configuration.TypeVM;

namespace Galsarel.General.UI.Configuration.PanelVM
{
    public class LSEditorPanelVM
    {
        public LSEditorContentVM Item
        {
            get { return this.m_item; }
        }

        public System.Windows.Controls.UserControl Panel
        {
            get { return this.m_panel; }
        }

        private LSEditorContentVM m_item;
        private UserControl m_panel;

        public LSEditorPanelVM()
        {
            this.AddCategories();
        }

        public void AddCategories()
        {
            LSEditorContentVM item = new LSEditorContentVM();
            item.LoadValues();

            // This panel is a second control, distinct from the one the content view model creates
            // for its own View property, and both use the same DataContext.
            LSEditorContent panel = new LSEditorContent();
            panel.DataContext = item;

            this.m_item = item;
            this.m_panel = panel;

            return;
        }

        public void SaveAll()
        {
            this.Item.SaveValues();
        }
    }
}
