/*
 * Turns one search result message into display values for a result row. The constructor copies the
 * message fields, strips hit-highlight markup from the summary, and splits the path into a file
 * name and a folder path relative to the site. Icon then derives an icon key from the file name's
 * extension, or the folder key for location searches, and looks it up in the shared IconManager on
 * every read.
 */
using Galsarel.General.MessengerArgs;
using Galsarel.General.Resources;
using System;
using System.Net;
using System.Windows.Media.Imaging;

namespace Galsarel.General.UI.Classes
{
	public class SearchResultViewModel
	{
		public BitmapImage Icon
		{
			get
			{
				string extension = string.Empty;

				// The last dot must be at index 2 or later, so "report.DOCX" gives ".docx", but
				// "a.b", ".txt" or a null Filename give no extension and fall to the default key.
				if (Filename != null && Filename.LastIndexOf('.') > 1)
				{
					extension = Filename.Substring(Filename.LastIndexOf('.')).ToLowerInvariant();
				}
				return Resources.IconManager.Instance[GetIconKey(extension)];
			}
		}
		public string SiteUrl { get; set; }
		public string Path { get; set; }
		public string DisplayPath { get; set; }
		public string Filename { get; set; }
		public string Title { get; set; }
		public string Size { get; set; }
		public string HitHighlightedSummary { get; set; }
		public bool IsLocationSearch { get; set; }

		public SearchResultViewModel()
		{ }
		public SearchResultViewModel(NewSearchResultArgs args) : this()
		{
			this.SiteUrl = args.SiteUrl;
			this.Path = args.Path;
			this.Title = args.Title;
			this.Size = args.Size;
			// Highlight tags are removed and <ddd/> breaks become line breaks before HTML
			// decoding. That way encoded text like "&lt;c0&gt;" survives. "a<c0>b</c0><ddd/>c"
			// becomes "ab\r\nc". The summary must be non-null.
			this.HitHighlightedSummary = WebUtility.HtmlDecode(args.HitHighlightedSummary.Replace("<c0>", "").Replace("</c0>", "").Replace("<ddd/>", "\r\n").Replace("\r\n\r\n", "\r\n"));
			this.IsLocationSearch = args.IsLocationSearch;

			// A summary that was only "<ddd/>" turns into "\r\n" above and is stored as null
			// rather than blank.
			if (string.IsNullOrWhiteSpace(HitHighlightedSummary))
			{
				HitHighlightedSummary = null;
			}

			// Path must be non-null. The slash must be past index 0 with text after it: with
			// SiteUrl "/sites/a" and Path "/sites/a/Docs/x.pdf", Filename is "x.pdf" and
			// DisplayPath is "Docs". A path ending in '/' leaves both null, and a folder that
			// doesn't start with SiteUrl leaves DisplayPath null.
			int fileSlash = Path.LastIndexOf('/');
			if ((fileSlash > 0) && ((Path.Length > fileSlash + 1)))
			{
				Filename = Path.Substring(fileSlash + 1);
				string folderPath = Path.Substring(0, fileSlash);
				if (folderPath.StartsWith(this.SiteUrl, StringComparison.InvariantCultureIgnoreCase))
				{
					DisplayPath = folderPath.Substring(this.SiteUrl.Length).TrimStart('/');
				}
			}
		}

		/// <summary>
		/// Matches the lower-cased extension, dot included, against fixed groups. The keys returned
		/// must match those registered by SearchViewModel.SetupFileTypeIcons.
		/// </summary>
		private string GetIconKey(string extension)
		{
			string fileTypeKey = "FileTypeIcon-Default";

			switch (extension)
			{
				case ".cs":
				case ".cpp":
				case ".js":
				case ".xml":
					fileTypeKey = "FileTypeIcon-Code";
					break;
				case ".msg":
				case ".eml":
					fileTypeKey = "FileTypeIcon-Email";
					break;
				case ".xls":
				case ".xlsx":
				case ".csv":
					fileTypeKey = "FileTypeIcon-Excel";
					break;
				case ".png":
				case ".jpg":
				case ".jpeg":
				case ".gif":
				case ".tif":
				case ".tiff":
				case ".raw":
				case ".bmp":
					fileTypeKey = "FileTypeIcon-Image";
					break;
				case ".mp3":
					fileTypeKey = "FileTypeIcon-Music";
					break;
				case ".pdf":
					fileTypeKey = "FileTypeIcon-Pdf";
					break;
				case ".ppt":
				case ".pptx":
					fileTypeKey = "FileTypeIcon-Powerpoint";
					break;
				case ".txt":
				case ".one":
					fileTypeKey = "FileTypeIcon-Textdoc";
					break;
				case ".mp4":
				case ".wmv":
					fileTypeKey = "FileTypeIcon-Video";
					break;
				case ".doc":
				case ".docx":
					fileTypeKey = "FileTypeIcon-Word";
					break;
				case ".zip":
				case ".jar":
					fileTypeKey = "FileTypeIcon-Zip";
					break;
				default:
					break;
			}
			// The icon isn't specific. Set it to "Folder".
			if (IsLocationSearch)
			{
				fileTypeKey = "FileTypeIcon-Folder";
			}

			return fileTypeKey;
		}


	}
}
