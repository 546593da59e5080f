/*
 * Defines an attached bool property that moves keyboard focus to a UIElement when set to true,
 * then resets itself to false. The reset makes the next true assignment a real value change, so
 * the change callback runs and focus moves again.
 */
using System.Windows;
using System.Windows.Controls;

namespace Galsarel.General
{
    public static class FocusExtension
    {
        public static bool GetIsFocused(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsFocusedProperty);
        }

        public static void SetIsFocused(DependencyObject obj, bool value)
        {
            obj.SetValue(IsFocusedProperty, value);
        }
        public static readonly DependencyProperty IsFocusedProperty =
             DependencyProperty.RegisterAttached(
                  "IsFocused", typeof(bool),
                  typeof(FocusExtension),
                  new UIPropertyMetadata(false, OnIsFocusedPropertyChanged));

        private static void OnIsFocusedPropertyChanged(
             DependencyObject d,
             DependencyPropertyChangedEventArgs e)
        {
            // The cast throws if the property is attached to an object that is not a UIElement.
            var uie = (UIElement)d;
            if ((bool)e.NewValue)
            {
                uie.Focus(); // Don't care about false values.
                // If the value stayed true, setting true again would not change it, so no callback
                // would run and focus would not move.
                SetIsFocused(d, false);
            }
        }
    }
}
