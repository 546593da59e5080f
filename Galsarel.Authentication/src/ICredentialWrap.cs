namespace Galsarel.Authentication
{
    public partial class ICredentialWrap
    {
        /// <summary>
        /// Like the other wrappers, the credential handle frees nothing of the native object.
        /// </summary>
        private void OnDispose()
        {
        }
    }
}
