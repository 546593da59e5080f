/*
 * Holds raw native authentication pointers behind IDisposable wrappers. AuthBaseWrap keeps an
 * IAuthBase pointer shared by the derived protocol wrappers, and ICredentialWrap holds an
 * ICredential pointer. Both use the standard dispose pattern, where Dispose() routes to
 * Dispose(true) and then to an OnDispose hook.
 */
using System;
using Galsarel.Auth;

namespace Galsarel.Authentication
{
    /// <summary>
    /// Acts as a base class for AdfsWrap, SpFbaWrap, Office365Wrap,
    /// SpOffice365Wrap and SpAdfsWrap.
    /// </summary>
    public class AuthBaseWrap : IDisposable
    {
        unsafe IAuthBase* _authBase;

        /// <summary>
        /// Only the address is stored, so the native object must outlive this wrapper.
        /// </summary>
        public unsafe AuthBaseWrap(IAuthBase* _authBase)
        {
            this._authBase = _authBase;
        }

        private void OnDispose()
        {
        }

        /// <summary>
        /// With false, which the derived wrappers pass from their else branch, nothing is done
        /// here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if(disposing)
            {
                OnDispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    public partial class ICredentialWrap : IDisposable
    {
        /// <summary>
        /// Public, so callers can pass the native credential straight to native calls.
        /// </summary>
        public unsafe ICredential* _credential;
        public unsafe ICredentialWrap(ICredential* credential)
        {
            _credential = credential;
        }

        protected virtual unsafe void Dispose(bool disposing)
        {
            if (disposing)
            {
                OnDispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
