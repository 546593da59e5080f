/*
 * Wraps a native IAdfs pointer for managed callers. The same pointer, cast to IAuthBase, goes to
 * the base wrapper, and the typed copy stays in a field.
 */
using Galsarel.Auth;

namespace Galsarel.Authentication
{
    public partial class AdfsWrap : AuthBaseWrap
    {
        unsafe IAdfs* _adfs;

        public unsafe AdfsWrap(IAdfs* adfs) : base((IAuthBase*)adfs)
        {
            _adfs = adfs;
        }

        private void OnDispose()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The finally runs base cleanup even if the local hook throws.
                try
                {
                    OnDispose();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }
}
