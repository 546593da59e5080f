/*
 * Backs a picker: one collection holds the choices and another the current selection, and the
 * picker's caption is the selected items' captions joined together. Items are added silently
 * through PickerItemCollection, which defaults to value equality, so callers raise one
 * notification afterwards. Any change to Selection drops the cached caption and notifies, so the
 * next read rebuilds it.
 */
using System;
using System.Text;
using System.Linq;
using System.ComponentModel;

using ZenvoLin;
using System.Runtime.CompilerServices;

namespace Engage.ViewModels
{
  public class PickerItemCollection : ExtendedObservableCollection<PickerItemViewModel>
	{
		public PickerItemViewModel AddSilent(string caption, object value)
		{
			return AddSilent(caption, value, PickerItemViewModel.ValueComparator);
		}
		public PickerItemViewModel AddSilent(string caption, object value, IPickerItemComparator comparator)
		{
			var item = new PickerItemViewModel(caption, value, comparator);
			AddSilent(item);
			return item;
		}
		public override void SortSilent()
		{
			// The sorted order is copied to a list first because the collection is cleared before
			// re-adding; OrderBy keeps items with equal captions in their old order.
			var items = this.OrderBy(item => item.Caption).ToList();
			ClearSilent();

			foreach (var item in items)
			{
				AddSilent(item);
			}
		}
	}
	public class PickerViewModel : INotifyPropertyChanged
	{
		#region Properties

		public PickerItemCollection Items { get; private set; }
		public PickerItemCollection Selection { get; private set; }
		public string Difference { get; set; }
		public bool ShouldHighlightValue { get; set; }

		#endregion
		private string m_caption;
		public string Caption
		{
			get
			{
				// Rebuilt lazily; for selected captions "A" and "B" the result is "A;   B", and an
				// empty selection gives an empty string.
				if (m_caption == null)
				{
					StringBuilder caption = new StringBuilder();
					foreach (PickerItemViewModel item in Selection)
					{
						if (caption.Length > 0)
						{
							caption.Append(";   ");
						}
						caption.Append(item.Caption);
					}
					m_caption = caption.ToString();
				}
				return m_caption;
			}
			set
			{

				// A value set here stays until the next change to Selection; setting null makes
				// the next read rebuild it from the selection.
				m_caption = value;
				FirePropertyChanged("Caption");
			}

		}
		#region Constructors

		public PickerViewModel()
		{
			Items = new PickerItemCollection();
			Selection = new PickerItemCollection();
            Selection.CollectionChanged += (sender, e) =>
            {
                m_caption = null;
                FirePropertyChanged("Caption");
            };

		}

		#endregion

		#region Methods

		public void SelectByValue(object value)
		{
			if (value != null)
			{
				// Adds only the first item whose value equals the argument; a null argument
				// selects nothing.
				foreach (PickerItemViewModel item in Items)
				{
					if (value.Equals(item.Value))
					{
						Selection.Add(item);
						break;
					}
				}
			}
		}

		#endregion

		#region Implement INotifyPropertyChanged interface 

		public event PropertyChangedEventHandler PropertyChanged;

		private void FirePropertyChanged([CallerMemberName]string propertyName = null)
		{
			// Notifications with a null or empty property name are dropped.
			if (PropertyChanged != null && !String.IsNullOrEmpty(propertyName))
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion
	}
}
