using System;
using System.Net;
using ZenvoLin;

namespace Galsarel.Hermes
{
    /// <summary>
    /// Gives the engine the proxy that .NET (the system's settings) uses for a URL: the direct
    /// connection where the URL bypasses the proxy.
    /// </summary>
    public class DotNetProxyConfiguration : IProxyConfiguration
    {
        public override Proxy_List getProxyConfigurationForUrl(SyncString url)
        {
            var uri = new Uri(url.std_str());
            var proxy = WebRequest.DefaultWebProxy;
            if (proxy == null || proxy.IsBypassed(uri))
                return new Proxy_List(new[] { StandardProxyConfigurations.DirectProxy });
            return StandardProxyConfigurations.CreateWithStaticProxy(proxy.GetProxy(uri).AbsoluteUri).getProxyConfigurationForUrl(url);
        }
    }

    /// <summary>Names of the local settings that the engine's observers read.</summary>
    public static class LocalSettingID
    {
        public const string EngageUrl = "EngageUrl";
        public const string HermesProxy = "HermesProxy";
    }
}
