/*
 * Holds a search location's URLs, display name, type string and item id, and turns the type string
 * into a 24-pixel icon. The Icon getter picks a cache key from the type, registers that key's pack
 * URI with the shared IconManager the first time it is missing, then returns the image from the
 * cache by key.
 */
using System;
using System.Linq;

namespace Galsarel.General.UI.Classes
{
    public class LiteSite
    {
        public string ServiceUrl { get; set; }
        public string LocationUrl { get; set; }
        public string DisplayName { get; set; }
        public string Type { get; set; }
        public int ItemId { get; set; }
        public System.Windows.Media.Imaging.BitmapImage Icon
        {
            get
            {
                // A null Type gets the folder icon. The folder suffix is tested before the
                // prefixes, so a type such as "SharePoint/CurrentFolder" also gets the folder
                // icon.
                if (Type == null || Type.EndsWith("/CurrentFolder"))
                {
                    string id = "SearchLocationProvider_CurrentFolder";
                    if (!Resources.IconManager.Instance.Contains(id))
                    {
                        Resources.IconManager.Instance.Add(id, "pack://application:,,,/Galsarel.General;component/Graphics/png/folder-24.png");
                    }
                    return Resources.IconManager.Instance[id];
                }
                else if (Type.StartsWith("SharePoint"))
                {
                    string id = "SearchLocationProvider_SharePoint";
                    if (!Resources.IconManager.Instance.Contains(id))
                    {
                        Resources.IconManager.Instance.Add(id, "pack://application:,,,/Galsarel.General;component/Graphics/png/sharepoint-24.png");
                    }
                    return Resources.IconManager.Instance[id];
                }
                else if (Type.StartsWith("Dropbox"))
                {
                    string id = "SearchLocationProvider_Dropbox";
                    if (!Resources.IconManager.Instance.Contains(id))
                    {
                        Resources.IconManager.Instance.Add(id, "pack://application:,,,/Galsarel.General;component/Graphics/png/dropbox-24.png");
                    }
                    return Resources.IconManager.Instance[id];
                }
                // Any other type, for example one starting with "OneDrive", gets no icon.
                return null;
            }
        }
    }
}
