/*
 * Defines four thin wrappers, one for each native interface: SharePoint FBA, Office 365,
 * SharePoint on Office 365 and SharePoint with ADFS. Each constructor passes its pointer, cast to
 * IAuthBase, to AuthBaseWrap and keeps the typed pointer for its own members. Each Dispose
 * override runs its local OnDispose hook and then calls the base Dispose with the same flag. The
 * try/finally keeps base cleanup from being skipped if the hook throws.
 */
using Galsarel.Auth;

namespace Galsarel.Authentication
{
    public partial class SpFbaWrap : AuthBaseWrap
    {
        unsafe ISharePointFba* _spFba;

        /// <summary>
        /// This field and the base field hold the same address, viewed through different interface
        /// types.
        /// </summary>
        public unsafe SpFbaWrap(ISharePointFba* spFba) : base((IAuthBase*)spFba)
        {
            _spFba = spFba;
        }

        private void OnDispose()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The try/finally makes sure base.Dispose(true) still runs if OnDispose throws.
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

    public partial class Office365Wrap : AuthBaseWrap
    {
        unsafe IOffice365* _office365;

        /// <summary>
        /// As in SpFbaWrap, the typed field and the base field share one native address.
        /// </summary>
        public unsafe Office365Wrap(IOffice365* office365) : base((IAuthBase*)office365)
        {
            _office365 = office365;
        }

        private void OnDispose()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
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
                // Non-disposing calls skip the local hook and go straight to the base.
                base.Dispose(false);
            }
        }
    }

    public partial class SpOffice365Wrap : AuthBaseWrap
    {
        unsafe ISharePointOffice365* _spOffice365;

        /// <summary>
        /// Both the typed and the base pointers refer to the same native object.
        /// </summary>
        public unsafe SpOffice365Wrap(ISharePointOffice365* spOffice365) : base((IAuthBase*)spOffice365)
        {
            _spOffice365 = spOffice365;
        }

        private void OnDispose()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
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

    public partial class SpAdfsWrap : AuthBaseWrap
    {
        unsafe ISharePointAdfs* _spAdfs;

        /// <summary>
        /// The cast only reinterprets the address, so both stored pointers refer to one native
        /// object.
        /// </summary>
        public unsafe SpAdfsWrap(ISharePointAdfs* spAdfs) : base((IAuthBase*)spAdfs)
        {
            _spAdfs = spAdfs;
        }

        private void OnDispose()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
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
