/*
 * Presents one item's metadata so its content type can be changed. The constructor takes the first
 * entry of the metadata list, fills a picker with that entry's supported content types and
 * preselects the one whose name matches the current type. A handler on the picker's selection
 * writes the chosen type back to the metadata object and rebuilds ContentType, so a pick in the
 * view updates the metadata directly. The item detail properties are read through the behavior
 * consultant on every access rather than stored.
 */
using System;
using System.ComponentModel;

using ZenvoLin;
using ZenvoLin.Client;
using ZenvoLin.Client.Extensions;

using System.Runtime.CompilerServices;

namespace Engage.ViewModels
{
    public class MetadataViewModel : INotifyPropertyChanged
    {
        #region Fields (2)

        private readonly IBehaviorConsultant m_behaviorConsultant;
        private readonly IItem m_item;
        /// <summary>
        /// First entry of the list passed in; it is written to whenever the picker's selection
        /// changes.
        /// </summary>
        private IItemMetaData m_metaData;

        #endregion

        #region Properties (5)

        public string Title { get; private set; }
        public PickerViewModel ContentTypes { get; private set; }
        public ContentTypeViewModel ContentType { get; private set; }

		/// <summary>
		/// Null when the item has no icon, through the null-conditional call.
		/// </summary>
		public string ItemIconPath { get { return m_item.getIcon()?.getUrl().std_str(); } }
		public string ItemExtension { get { return m_behaviorConsultant.GetItemExtension(m_item); } }
		public string ItemLastModifiedUser { get { return m_behaviorConsultant.GetItemModifiedUser(m_item); } }
		public DateTime ItemModifiedDate { get { return m_behaviorConsultant.GetItemModifiedDate(m_item); } }
		public int ItemFileSize { get { return m_behaviorConsultant.GetItemFileSize(m_item); } }

		#endregion

		#region Constructors (1)

		public MetadataViewModel(ItemMetadata_List list, IBehaviorConsultant behaviorConsultant)
		{
            m_behaviorConsultant = behaviorConsultant;

            ContentTypes = new PickerViewModel();
			// Subscribed before the list is read, so the preselection below already runs this
			// handler and sets ContentType.
			ContentTypes.Selection.CollectionChanged += (sender, e) =>
			{
				if (ContentTypes.Selection.Count > 0)
				{
					var contentType = ContentTypes.Selection[0].Value as IContentType;
					if (contentType != null)
					{
						m_metaData.setContentType(contentType);

						ContentType = new ContentTypeViewModel(contentType);
						FirePropertyChanged("ContentType");
					}
				}
			};

			// With an empty list the picker stays empty, and Title, the item and the metadata stay
			// unset.
			if (list.Count > 0)
			{
				m_metaData = list[0];
				var item = m_metaData.getItem();
				m_item = item;
				Title = item.getDisplayName().std_str();
				FirePropertyChanged("Title");

				string currentType = m_metaData.getContentType().getName().std_str();
				foreach (var type in m_metaData.getSupportedContentTypes())
				{
					var newItem = ContentTypes.Items.AddSilent(type.getName().std_str(), type);
					// The Count check means that if names repeat, only the first type with the
					// matching name is selected.
					if (ContentTypes.Selection.Count == 0 && currentType.Equals(type.getName().std_str()))
					{
						ContentTypes.Selection.Add(newItem);
					}
				}
				// Items were added silently, so a single reset notification tells the view about
				// all of them.
				ContentTypes.Items.ResetNotify();
			}
		}

		#endregion

		#region Implement INotifyPropertyChanged interface 

		public event PropertyChangedEventHandler PropertyChanged;
		private void FirePropertyChanged([CallerMemberName]string propertyName = null)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
		#endregion
	}
}
