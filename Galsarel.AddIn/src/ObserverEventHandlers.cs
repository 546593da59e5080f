/*
 * Provides the base for handler classes that attach to and detach from event sources through
 * Connect and Disconnect, plus shared helpers for building tags. GetTagCollectionOfFileProperties
 * builds tags for an item only when the item's parent id equals the key of the current view. In
 * that case a ViewItemTagSetterVisitor walks the item's fields through the view, and file name and
 * extension tags are added through AddTagToCollection when the behavior consultant reports file
 * stats. In every other case the caller gets an empty collection, not null.
 */
using System;
using ZenvoLin;
using Galsarel.Hermes;
using Galsarel.Hermes.ConcreteFieldVisitors;
using Galsarel.General.Interfaces;
using Galsarel.General;
using Galsarel.General.Content;
using Galsarel.General.Utilities;
using Galsarel.Diagnostics.Client;
using System.Web;
using System.Windows;
using System.Security;
using Galsarel.General.Configuration;

namespace Galsarel.AddIn
{
    public abstract class ObserverEventHandlers
    {


        #region Events




        #endregion

        #region Methods
        /// <summary>
        /// Subclasses subscribe their handlers here, and Disconnect must remove the same set so the
        /// event sources no longer reference this instance.
        /// </summary>
        public abstract void Connect();
        public abstract void Disconnect();

		/// <summary>
		/// Returns a default name if the given file name is null or empty
		/// </summary>
		/// <param name="name">The file name</param>
		/// <returns>The file name, or "Untitled" if it is null or empty</returns>
		protected string CheckName(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return "Untitled";
			}
			else
			{
				return name;
			}
		}

		protected void AddTagToCollection(TagCollection tags, string tagName, object data)
		{
			try
			{
				// A null collection is only logged, so the caller gets no sign that the tag was
				// dropped; any exception from creating or adding the Tag is also swallowed below.
				if (tags != null)
				{
					Tag t = new Tag() { Name = tagName, Data = data };
					tags.Add(t);
				}
				else
				{
					LoggingManager.Instance.Debug("AddTagToCollection - tags is null");
				}
			}
			catch (Exception) { }//Eat the exception
		}

		protected TagCollection GetTagCollectionOfFileProperties(IItem item, int itemParentId)
		{
			TagCollection tags = new TagCollection();

			if (HermesManager.Instance.CurrentView == null)
			{
				return tags;
			}

            var viewId = HermesManager.Instance.CurrentView == null
                                ? (int?)null
                                : HermesManager.Instance.CurrentView.Value.Key;

            var view = HermesManager.Instance.CurrentView == null
                    ? null
                    : HermesManager.Instance.CurrentView.Value.Value;

            // viewId is the current view's key, so items whose parent is anything other than the
            // current view get no view-specific tags.
            if (HermesManager.Instance.CurrentView == null || itemParentId != viewId)
			{
				return tags;
			}
			ViewItemTagSetterVisitor visitor = new ViewItemTagSetterVisitor(tags, view);
			view.visitItemFields(visitor, item);
			// From here on, tags refers to the visitor's collection, so the file tags below are
			// added alongside whatever the visitor set.
			tags = visitor.Tags;


			//Set The File Name
			SupportsCanHaveFileStats cs = HermesManager.Instance.BehaviorConsultant.supportsCanHaveFileStats(item);
			if (cs.first && cs.second != null)
			{
				// The name is URL-decoded before tagging, so "Q3%20Report" becomes "Q3 Report";
				// the extension is stored exactly as returned.
				AddTagToCollection(tags, GeneralProperties.TagFileName, System.Web.HttpUtility.UrlDecode(cs.second.getFileName().std_str()));
				AddTagToCollection(tags, GeneralProperties.TagFileExtension, cs.second.getFileExtension().std_str());
			}
			return tags;
		}


        #endregion

        #region Helpers

        #endregion
    }
}
