using System;
using System.Windows;
using System.Windows.Controls;

namespace Galsarel.General.UI.Attributes
{
    /// <summary>
    /// Attached properties that take a key and give the element the entry of that key in
    /// generic.xaml: a padding, a window title, or the text or content the element shows. A key
    /// that generic.xaml does not hold leaves the element as it is.
    /// </summary>
    public static class Localization
    {
        private static ResourceDictionary s_entries;

        public static readonly DependencyProperty LocalizedPaddingProperty = DependencyProperty.RegisterAttached("LocalizedPadding", typeof(string), typeof(Localization), new PropertyMetadata(null, OnKeyChanged));
        public static readonly DependencyProperty LocalizedTitleProperty = DependencyProperty.RegisterAttached("LocalizedTitle", typeof(string), typeof(Localization), new PropertyMetadata(null, OnKeyChanged));
        public static readonly DependencyProperty LocalizedContentPropertyProperty = DependencyProperty.RegisterAttached("LocalizedContentProperty", typeof(string), typeof(Localization), new PropertyMetadata(null, OnKeyChanged));
        public static readonly DependencyProperty LocalizedTextPropertyProperty = DependencyProperty.RegisterAttached("LocalizedTextProperty", typeof(string), typeof(Localization), new PropertyMetadata(null, OnKeyChanged));

        public static string GetLocalizedPadding(DependencyObject d) { return (string)d.GetValue(LocalizedPaddingProperty); }
        public static void SetLocalizedPadding(DependencyObject d, string value) { d.SetValue(LocalizedPaddingProperty, value); }
        public static string GetLocalizedTitle(DependencyObject d) { return (string)d.GetValue(LocalizedTitleProperty); }
        public static void SetLocalizedTitle(DependencyObject d, string value) { d.SetValue(LocalizedTitleProperty, value); }
        public static string GetLocalizedContentProperty(DependencyObject d) { return (string)d.GetValue(LocalizedContentPropertyProperty); }
        public static void SetLocalizedContentProperty(DependencyObject d, string value) { d.SetValue(LocalizedContentPropertyProperty, value); }
        public static string GetLocalizedTextProperty(DependencyObject d) { return (string)d.GetValue(LocalizedTextPropertyProperty); }
        public static void SetLocalizedTextProperty(DependencyObject d, string value) { d.SetValue(LocalizedTextPropertyProperty, value); }

        /// <summary>
        /// The entry of the key in generic.xaml, or null.
        /// </summary>
        private static object Entry(string key)
        {
            if (s_entries == null)
            {
                s_entries = (ResourceDictionary)Application.LoadComponent(new Uri("/Galsarel.General.UI;component/generic.xaml", UriKind.Relative));
            }
            return s_entries.Contains(key) ? s_entries[key] : null;
        }

        private static void OnKeyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            object entry = Entry(e.NewValue as string);
            if (entry == null)
            {
                return;
            }

            if (e.Property == LocalizedPaddingProperty)
            {
                // Elements without a padding of their own (panels) take it as their margin.
                Thickness padding = (Thickness)entry;
                if (d is Border border) border.Padding = padding;
                else if (d is Control control) control.Padding = padding;
                else if (d is FrameworkElement element) element.Margin = padding;
            }
            else if (e.Property == LocalizedTitleProperty)
            {
                if (d is Window window) window.Title = entry.ToString();
            }
            else
            {
                // Text and content: what the element shows, or its tool tip when it shows none.
                if (d is TextBlock block) block.Text = entry.ToString();
                else if (d is ContentControl content) content.Content = entry;
                else if (d is FrameworkElement element) element.ToolTip = entry;
            }
        }
    }
}
