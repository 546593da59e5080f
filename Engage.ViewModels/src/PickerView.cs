/*
 * Defines picker items whose equality and hash code come from a comparator passed in at
 * construction. One comparator matches items by caption and the other by value. Both return hash 0
 * for a missing key, so items without a caption or value hash alike.
 */
using System.Runtime.CompilerServices;

namespace Engage.ViewModels
{
	public class PickerItemCaptionComparator : IPickerItemComparator
	{
		public int GetItemHashCode(PickerItemViewModel item)
		{
			// Null and empty captions both hash to 0, yet they compare unequal, since null does
			// not equal an empty string.
			return string.IsNullOrEmpty(item.Caption) ? 0 : item.Caption.GetHashCode();
		}

		public bool CompareItems(PickerItemViewModel a, PickerItemViewModel b)
		{
			return a.Caption == b.Caption;
		}
	}
	public class PickerItemValueComparator : IPickerItemComparator
	{
		public int GetItemHashCode(PickerItemViewModel item)
		{
			return (item.Value == null) ? 0 : item.Value.GetHashCode();
		}

		public bool CompareItems(PickerItemViewModel a, PickerItemViewModel b)
		{
			// Static object.Equals, so two null values count as equal.
			return Equals(a.Value, b.Value);
		}
	}
	public class PickerItemViewModel
	{
		#region Fields

		private IPickerItemComparator m_comparator;

		#endregion

		#region Properties

		public string Caption { get; set; }
		public object Value { get; set; }

		public static PickerItemCaptionComparator CaptionComparator = new PickerItemCaptionComparator();
		public static PickerItemValueComparator ValueComparator = new PickerItemValueComparator();

		#endregion

		#region Constructors (1)

		public PickerItemViewModel(string caption, object value, IPickerItemComparator comparator)
		{
			Caption = caption;
			Value = value;
			m_comparator = comparator;
		}

		#endregion

		#region Overrides

		public override int GetHashCode()
		{
			return m_comparator.GetItemHashCode(this);
		}

		public override bool Equals(object obj)
		{
			var other = obj as PickerItemViewModel;
			if (other == null)
				return false;

			// Uses this item's comparator, not the other item's.
			return ReferenceEquals(other, this) || m_comparator.CompareItems(this, other);
		}
		public override string ToString()
		{
			return Caption;
		}

		#endregion
	}
}
