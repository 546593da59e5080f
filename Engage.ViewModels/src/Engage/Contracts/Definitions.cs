/*
 * Shared string constants for the server name, content provider names and URL, and authentication
 * values, grouped into nested static classes.
 */
namespace Engage.Contracts
{
    public static class Definitions
    {
        public static class Servers
        {
            /// <summary>
            /// These fields are static readonly, so other assemblies read the value at run time
            /// instead of compiling it in.
            /// </summary>
            public static readonly string EngageServer = "engage server";
        }

        public static class Providers
        {
            public static readonly string DropboxProvider = "dropbox";
            public static readonly string SharePointProvider = "sharepoint";
            public static readonly string WebViewProvider = "web view";
            public static readonly string DropboxUrl = "http://www.dropbox.com";
        }

        public static class Authentication
        {
            public static readonly string DropboxTokenUrl = "http://localhost/#";
            public static readonly string FedAuthCookieName = "FedAuth";
        }
    }
}
