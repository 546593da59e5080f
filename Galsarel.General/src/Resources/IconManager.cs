using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;

namespace Galsarel.General.Resources
{
    /// <summary>
    /// Shared icons by id. Each image is loaded once from its URI when it is added, and frozen so
    /// any thread may show it.
    /// </summary>
    public class IconManager
    {
        static IconManager m_instance = new IconManager();

        public static IconManager Instance { get { return m_instance; } }

        private Dictionary<string, BitmapImage> m_icons = new Dictionary<string, BitmapImage>();

        private IconManager()
        { }

        public bool Contains(string id)
        {
            lock (m_icons)
            {
                return id != null && m_icons.ContainsKey(id);
            }
        }

        public void Add(string id, string uri)
        {
            BitmapImage image = new BitmapImage();
            image.BeginInit();
            image.UriSource = new Uri(uri);
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.EndInit();
            if (image.CanFreeze)
                image.Freeze();

            lock (m_icons)
            {
                m_icons[id] = image;
            }
        }

        /// <summary>
        /// The icon added under this id, or null.
        /// </summary>
        public BitmapImage this[string id]
        {
            get
            {
                BitmapImage image = null;
                lock (m_icons)
                {
                    if (id != null)
                    {
                        m_icons.TryGetValue(id, out image);
                    }
                }
                return image;
            }
        }
    }
}
