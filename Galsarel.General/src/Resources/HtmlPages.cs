/*
 * Fixed HTML for the root and site home pages, in English and French. Each page declares UTF-8 and
 * refers to its images by the relative path ../images/, so the images must be written into an
 * images folder beside the folder that holds the page.
 */
namespace Galsarel.General.Resources
{
    /// <summary>
    /// The home pages the add-in writes for Outlook's folders (root and site, English and
    /// French), in their plainest form: a heading and the page's images.
    /// </summary>
    public static class HtmlPages
    {
        /// <summary>
        /// Unlike Site, the root page shows four more images after its text; the French root uses
        /// the -fr versions of those four.
        /// </summary>
        public const string Root = "<html><head><meta charset=\"utf-8\"><title>Galsarel</title></head><body><img src=\"../images/galsarel-logo.png\"><h1>Galsarel</h1><p>Your sites and streams are in the folders below this one.</p><img src=\"../images/you-are-here.png\"><img src=\"../images/folder-view.png\"><img src=\"../images/sync-pane.png\"><img src=\"../images/ribbon.png\"></body></html>";
        public const string Site = "<html><head><meta charset=\"utf-8\"><title>Galsarel</title></head><body><img src=\"../images/galsarel-logo.png\"><h1>Site</h1><p>The libraries and folders of this site are in the folders below this one.</p></body></html>";
        public const string Root_fr = "<html><head><meta charset=\"utf-8\"><title>Galsarel</title></head><body><img src=\"../images/galsarel-logo.png\"><h1>Galsarel</h1><p>Vos sites et flux sont dans les dossiers sous celui-ci.</p><img src=\"../images/you-are-here-fr.png\"><img src=\"../images/folder-view-fr.png\"><img src=\"../images/sync-pane-fr.png\"><img src=\"../images/ribbon-fr.png\"></body></html>";
        public const string Site_fr = "<html><head><meta charset=\"utf-8\"><title>Galsarel</title></head><body><img src=\"../images/galsarel-logo.png\"><h1>Site</h1><p>Les biblioth\u00e8ques et dossiers de ce site sont dans les dossiers sous celui-ci.</p></body></html>";
    }
}
