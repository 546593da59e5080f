using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Galsarel.General
{
    /// <summary>
    /// This helper makes it easier to write reusable xaml drag drop behaviors that can be attached to any control that 
    /// would benefit from it.
    /// 
    /// This works as follows...
    /// >     ItemContainerGenerator gives you the peer containers(ListBoxItem, TreeViewItem)
    /// >     ItemContainerGenerator.ContainerFromItem gives you the peer container given the corresponding item.
    /// >     VisualTreeHelper.GetChild lets you explore the Visual Tree. GetChild(itemsControl, 0) gives you the Panel in the visual tree 
    ///         which has all the containers as children.
    /// >     using the VisualTreeHelper to the panel(which contains the containers) you can get the dependancy object that you are interested in.
    ///         - DepObj.FindVisualChild enumerates all children and then you can use recursion to drill into the visual tree of the item
    /// 
    /// Derived from Galsarel.Core FindChild<> 
    /// </summary>
    public static class WPFHelper
    {
        /// <summary>
        /// Returns the first T inside any generated container, in item order. Items without a
        /// generated container give null from ContainerFromItem and count as no match.
        /// </summary>
        public static T FindInItemsControl<T>(ItemsControl ic) where T : DependencyObject
        {
            if (ic != null)
            {
                foreach (var o in ic.ItemContainerGenerator.Items)
                {
                    T xamlDependencyObject = FindVisualChild<T>(ic.ItemContainerGenerator.ContainerFromItem(o));
                    if (xamlDependencyObject != null)
                    {
                        return xamlDependencyObject;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Depth-first: each child is tested, then searched, before its next sibling, and the first
        /// match in that order wins. depObj itself is never tested, and null returns null.
        /// </summary>
        public static T FindVisualChild<T>(DependencyObject depObj) where T : DependencyObject
        {
            if (depObj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                    if (child != null && child is T)
                    {
                        return (T)child;
                    }
                    T childItem = FindVisualChild<T>(child);
                    if (childItem != null)
                    {
                        return childItem;
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// Starts at obj's parent, so obj itself is never returned. Returns null when no ancestor
        /// is a T.
        /// </summary>
        public static T FindRoot<T>(object obj) where T : FrameworkElement
        {
            do
            {
                obj = VisualTreeHelper.GetParent(obj as DependencyObject);
            } while (obj != null && !(obj is T));

            return obj as T;
        }

        /// <summary>
        /// The container of the item in the tree's generated items, or null.
        /// </summary>
        public static TreeViewItem FindNode(this TreeView tree, object item)
        {
            return FindNode(tree, item, (a, b) => Equals(a, b));
        }

        /// <summary>
        /// Scrolls to the first generated item that the comparer matches with the given item.
        /// </summary>
        public static void ScrollItemIntoView(this TreeView tree, object item, TreeViewItemComparison comparer)
        {
            TreeViewItem node = FindNode(tree, item, comparer);
            if (node != null)
            {
                node.BringIntoView();
            }
        }

        private static TreeViewItem FindNode(ItemsControl parent, object item, TreeViewItemComparison comparer)
        {
            foreach (object child in parent.Items)
            {
                TreeViewItem container = parent.ItemContainerGenerator.ContainerFromItem(child) as TreeViewItem;
                if (comparer(child, item))
                {
                    return container;
                }

                TreeViewItem found = (container == null) ? null : FindNode(container, item, comparer);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
