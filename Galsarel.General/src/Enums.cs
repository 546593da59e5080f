/*
 * Declares kinds of pending change, with Delete equal to Remove, and a delegate comparing two tree
 * view items.
 */
using System;

namespace Galsarel.General {
	public enum PendingAction 
	{
		Add,
		Update,
		Remove,
		Metadata,
		SoftMerge,

		Delete = Remove,
	}

	public delegate bool TreeViewItemComparison(Object a, Object b);
}
