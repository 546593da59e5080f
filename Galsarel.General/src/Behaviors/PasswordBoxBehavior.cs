/*
 * Exposes a PasswordBox's password as the attached property BoundPassword so it can take part in
 * data binding, since PasswordBox.Password is not a dependency property. Setting BindPassword to
 * true subscribes HandlePasswordChanged, which copies each typed password into BoundPassword. A
 * change to BoundPassword from the binding side is pushed into the box by OnBoundPasswordChanged.
 * The private UpdatingPassword flag is raised around the box-to-property copy so the change
 * callback does not write that same value back into the box.
 */
using System.Windows;
using System.Windows.Controls;


namespace Galsarel.General.Behaviors {
	public static class PasswordBoxBehavior {
        /// <summary>
        /// Defaults to an empty string; its change callback does nothing unless the target is a
        /// PasswordBox whose BindPassword is true.
        /// </summary>
        public static readonly DependencyProperty BoundPassword =
                  DependencyProperty.RegisterAttached("BoundPassword", typeof(string), typeof(PasswordBoxBehavior),
                                                      new PropertyMetadata(string.Empty, OnBoundPasswordChanged));

        public static readonly DependencyProperty BindPassword =
          DependencyProperty.RegisterAttached("BindPassword", typeof(bool), typeof(PasswordBoxBehavior),
                                              new PropertyMetadata(false, OnBindPasswordChanged));

        static readonly DependencyProperty UpdatingPassword =
           DependencyProperty.RegisterAttached("UpdatingPassword", typeof(bool), typeof(PasswordBoxBehavior),
                                               new PropertyMetadata(false));

        static void OnBoundPasswordChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            var box = d as PasswordBox;
            
            if (box == null || !GetBindPassword(d)) {
                return;
            }

            // Detaching first means that writing box.Password below, which raises PasswordChanged,
            // does not re-enter HandlePasswordChanged and copy the value back; the handler is
            // attached again afterwards.
            box.PasswordChanged -= HandlePasswordChanged;
            var newPassword = (string)e.NewValue;

            // When the change came from HandlePasswordChanged, the box already holds this value,
            // so it is not written again.
            if (!GetUpdatingPassword(box)) {
                box.Password = newPassword;
            }

            box.PasswordChanged += HandlePasswordChanged;
            

        }

        static void OnBindPasswordChanged(DependencyObject dp, DependencyPropertyChangedEventArgs e) {
            var box = dp as PasswordBox;

            if (box == null) {
                return;
            }

            var wasBound = (bool)(e.OldValue);
            var needToBind = (bool)(e.NewValue);

            if (wasBound) {
                box.PasswordChanged -= HandlePasswordChanged;
            }

            if (needToBind) {
                box.PasswordChanged += HandlePasswordChanged;
            }
        }

        /// <summary>
        /// Only attached to PasswordBox instances, so sender is one; the flag stays set while
        /// SetBoundPassword runs the change callback, which then skips the write-back.
        /// </summary>
        static void HandlePasswordChanged(object sender, RoutedEventArgs e) {
            var box = sender as PasswordBox;

            SetUpdatingPassword(box, true);
            SetBoundPassword(box, box.Password);
            SetUpdatingPassword(box, false);
        }

        public static void SetBindPassword(DependencyObject dp, bool value) {
            dp.SetValue(BindPassword, value);
        }

        public static bool GetBindPassword(DependencyObject dp) {
            return (bool)dp.GetValue(BindPassword);
        }

        public static string GetBoundPassword(DependencyObject dp) {
            return (string)dp.GetValue(BoundPassword);
        }

        public static void SetBoundPassword(DependencyObject dp, string value) {
            dp.SetValue(BoundPassword, value);
        }

        static bool GetUpdatingPassword(DependencyObject dp) {
            return (bool)dp.GetValue(UpdatingPassword);
        }

        static void SetUpdatingPassword(DependencyObject dp, bool value) {
            dp.SetValue(UpdatingPassword, value);
        }

	}
}
