/*
 * Checks the site address typed into account settings fields by asking the network status provider
 * whether it can be reached right away. The result goes out through UrlValidationComplete.
 */
using ZenvoLin;
using Engage.ViewModels.Abstractions;
using Engage.ViewModels.Fields;
using System;

namespace Engage.ViewModels
{
    public class AccountSettingsViewModel : ContentTypeViewModel
    {
        private INetworkStatusProvider m_networkStatusProvider;

        public event EventHandler<bool> UrlValidationComplete;

        public AccountSettingsViewModel(IContentType contentType, INetworkStatusProvider networkStatusProvider)
            : base(contentType)
        {
            m_networkStatusProvider = networkStatusProvider;
        }

        /// <summary>
        /// The check runs asynchronously. The event fires with the reachability result once the
        /// provider answers, and the caller learns nothing through a return value.
        /// </summary>
        public async void ValidateUrl()
        {
            string address = GetAddress();

            var isUrlValid = await m_networkStatusProvider.IsAddressImmediatelyReachable(address);
            if (UrlValidationComplete != null)
                UrlValidationComplete(this, isUrlValid);
        }

        /// <summary>
        /// Returns the value of the first string field whose display name is exactly "Site URL" and
        /// that is a StringFieldViewModel. If no field matches, the empty string is what gets
        /// checked.
        /// </summary>
        private string GetAddress()
        {
            foreach (FieldViewModel fieldViewModel in ListViewModels)
            {
                if (fieldViewModel.Type != FieldType.String)
                {
                    continue;
                }

                if (fieldViewModel.DisplayName != "Site URL")
                {
                    continue;
                }

                StringFieldViewModel stringFieldViewModel = fieldViewModel as StringFieldViewModel;
                if (stringFieldViewModel != null)
                {
                    return stringFieldViewModel.Value;
                }
            }

            return string.Empty;
        }
    }
}
