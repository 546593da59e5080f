/*
 * Holds the state of a managed-metadata picker for one editable choice field. It relays its three
 * user actions (showing search, expanding an item and searching) to delegates the host assigns.
 * Each relay does nothing when its delegate is unassigned, and Search then returns null instead of
 * a cancellation token.
 */
using System;
using System.Collections.Generic;

using ZenvoLin;

using Engage.ViewModels.Fields;

namespace Engage.ViewModels
{
	public class ManagedMetadataViewModel
	{
		#region Properties (8)

		public Engage.ViewModels.Fields.ChoiceFieldViewModel.EditableField Editable { get; private set; }
		
        public ShowSearchDelegate OnShowSearch { get; set; }
		public ExpandItemDelegate OnExpandItem { get; set; }
		public SearchDelegate OnSearch { get; set; }

		public string NoItemsInfo { get; set; }
		public string NoFilterInfo { get; set; }
		public string SearchingInfo { get; set; }

		public bool SingleSelect { get; private set; }
		public ManagedMetadataTagCollection Selection { get; private set; }
		#endregion Properties

		#region Constructors (1)
		public ManagedMetadataViewModel(Engage.ViewModels.Fields.ChoiceFieldViewModel.EditableField editable)
		{
			Editable = editable;
			// Single selection is the inverse of the field's multi-select flag.
			SingleSelect = !Editable.IsMultiSelect;
			Selection = new ManagedMetadataTagCollection();
		}

		#endregion Constructors

		#region Methods (3)

		// Public Methods (3) 

		public delegate void ShowSearchDelegate(ManagedMetadataListViewModel sender);
		public void ShowSearch(ManagedMetadataListViewModel sender)
		{
			if (OnShowSearch != null)
			{
				OnShowSearch(sender);
			}
		}

		public delegate void ExpandItemDelegate(ManagedMetadataItemViewModel sender);
		public void ExpandItem(ManagedMetadataItemViewModel sender)
		{
			if (OnExpandItem != null)
			{
				OnExpandItem(sender);
			}
		}

		public delegate ICancellationToken SearchDelegate(ZenvoLin.ISetValue value, string filter, Action<IEnumerable<ISetValueHolder>> complete);
		public ICancellationToken Search(ZenvoLin.ISetValue value, string filter, Action<IEnumerable<ISetValueHolder>> complete)
		{
			// With no handler, no search starts and this code never invokes complete.
			return (OnSearch != null) ? OnSearch(value, filter, complete) : null;
		}
		

		#endregion Methods
	}
}
