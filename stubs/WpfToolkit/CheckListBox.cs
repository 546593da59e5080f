// Stand-in for the CheckListBox of the Extended WPF Toolkit (XAML namespace
// http://schemas.xceed.com/wpf/xaml/toolkit), which no registry here serves. Only what 017's UploadWindow
// uses: a list whose items can be ticked several at a time, the tick mirrored to the item's property named
// by SelectedMemberPath, and a Command run with the item whenever a tick changes.
using System.Collections;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    public class CheckListBox : ListBox
    {
        public static readonly DependencyProperty SelectedMemberPathProperty = DependencyProperty.Register("SelectedMemberPath", typeof(string), typeof(CheckListBox));
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(CheckListBox));

        public CheckListBox()
        {
            SelectionMode = SelectionMode.Multiple;
        }

        public string SelectedMemberPath
        {
            get { return (string)GetValue(SelectedMemberPathProperty); }
            set { SetValue(SelectedMemberPathProperty, value); }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// Items that arrive already marked by their member are ticked.
        /// </summary>
        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            if (e.NewItems != null)
            {
                foreach (object item in e.NewItems)
                {
                    if (Member(item) is bool selected && selected && !SelectedItems.Contains(item))
                    {
                        SelectedItems.Add(item);
                    }
                }
            }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            Mark(e.AddedItems, true);
            Mark(e.RemovedItems, false);
        }

        private void Mark(IList items, bool selected)
        {
            foreach (object item in items)
            {
                var property = SelectedMemberPath == null ? null : item.GetType().GetProperty(SelectedMemberPath);
                if (property != null && property.CanWrite)
                {
                    property.SetValue(item, selected);
                }
                if (Command != null && Command.CanExecute(item))
                {
                    Command.Execute(item);
                }
            }
        }

        private object Member(object item)
        {
            var property = SelectedMemberPath == null ? null : item.GetType().GetProperty(SelectedMemberPath);
            return property == null ? null : property.GetValue(item);
        }
    }
}
