/*
 * Builds a two-entry sign-in form. The constructor creates username and password AuthField
 * objects, keeps direct references to both, and hands the same instances to AuthFields for the
 * view to bind.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using ZenvoLin;

namespace Engage.ViewModels
{
    #region View Model
    public class WindowsAuthViewModel
    {
        private readonly AuthField m_usernameField;
        private readonly AuthField m_passwordField;

        public string AccountName { get; set; }

        public string ProviderIconUri { get; set; }

        public string EnteredUsername
        {
            // Stays null until something assigns Value, because the constructor never sets it.
            get { return m_usernameField.Value; }
        }

        public string EnteredPassword
        {
            get { return m_passwordField.Value; }
        }

        public FieldsViewModel AuthFields { get; set; }

        public WindowsAuthViewModel()
        {
            m_usernameField = new AuthField
            {
                DisplayName = "Username",
                IsEditable = true,
                IsPassword = false,
            };

            m_passwordField = new AuthField
            {
                DisplayName = "Password",
                IsEditable = true,
                IsPassword = true,
            };

            AuthFields = new FieldsViewModel();

            // These are the same objects held in the private fields, so edits made through the
            // list show up in EnteredUsername and EnteredPassword.
            var items = new ExtendedObservableCollection<AuthField>
            {
                m_usernameField,
                m_passwordField,
            };

            AuthFields.ListViewModels = items;
        }

        public class AuthField
        {
            public string DisplayName { get; set; }

            public string Value { get; set; }

            public bool IsEditable { get; set; }

            public bool IsPassword { get; set; }
        }

        public class FieldsViewModel
        {
            /// <summary>
            /// Typed as non-generic IEnumerable, so any collection can be assigned.
            /// </summary>
            public System.Collections.IEnumerable ListViewModels { get; set; }
        }     
    }
    #endregion
}
