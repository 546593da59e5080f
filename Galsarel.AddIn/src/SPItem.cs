/*
 * Wraps SharePoint client folders and files as tree items. Each item gets its own Guid and stores
 * only its parent's Guid. Folders keep their children in an observable collection that bound views
 * can track.
 */
using System;
using System.Windows.Media;

namespace Galsarel.AddIn
{
    public class SPItem
    {
        #region Constructors

            public SPItem(Guid parent)
            {
                // A fresh Guid per instance, so wrapping the same SharePoint object twice gives
                // two distinct IDs. Color starts black.
                this.ID = Guid.NewGuid();
                this.Parent = parent;
                this.Color = Brushes.Black;
            }
            #endregion

        #region Public properties
            public Guid ID { get; private set; }
            public Guid Parent { get; private set; }
            public string Name { get; set;}
            public Brush Color { get; set; }
        #endregion
    }

    public class SPFolder : SPItem
    {
        #region Constructors

        public SPFolder(Guid parent)
        : base(parent)
        {
        }
        #endregion

        #region Public properties
        public Microsoft.SharePoint.Client.Folder Folder { get; set; }
        public SPFolderList Children { get { return m_folder; } }

        /// <summary>
        /// Created with the folder and exposed only through a getter. Bindings keep one collection
        /// and see adds and removes through its change notifications.
        /// </summary>
        private SPFolderList m_folder = new SPFolderList();
        #endregion


    }

    public class SPFile : SPItem
    {
        public SPFile(Guid parent)
        : base(parent)
        {
        }

        public Microsoft.SharePoint.Client.File File { get; set; }
    }

    public class SPFolderList : System.Collections.ObjectModel.ObservableCollection<SPItem>
    {
        public SPFolderList()
        {
        }

    }
}
