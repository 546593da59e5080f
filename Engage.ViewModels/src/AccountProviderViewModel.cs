/*
 * Wraps a provider for display, reading its display name and image URL once at construction and
 * starting with Enabled set to true.
 */
using System;
using ZenvoLin;

namespace Engage.ViewModels
{
    public class AccountProviderViewModel
    {
		public IProvider Provider { get; private set; }
		public string DisplayName { get; private set; }
		public string Icon { get; private set; }

		public bool Enabled { get; set; }

        public AccountProviderViewModel(IProvider provider)
        {
			Provider = provider;
			DisplayName = provider.getDisplayName().std_str();
            Icon = GetProviderImageUrl(provider);

            Enabled = true;
        }

        /// <summary>
        /// Returns an empty string when the provider has no image link or the link has no URL, so
        /// Icon is never null.
        /// </summary>
        private string GetProviderImageUrl(IProvider provider)
        {
            IMetaLink imageLink = provider.getImage();

            if (imageLink != null)
            {
                SyncString url = imageLink.getUrl();

                if (url != null)
                {
                    return url.std_str();
                }
            }
            return String.Empty;
        }
    }
}
