using System.Collections.Generic;
using System.Linq;
using System.Net;
using Galsarel.Auth;
using Xunit;

namespace Auth.Tests
{
    // The rules BrowserLoginPane.WebBrowser_OnNavigated rests on: the WinINet cookie string is parsed for the
    // page's host, then the content type's hints decide whether the login has succeeded.
    public class LoginPaneRulesTests
    {
        const string Host = "https://login.example.test/";

        static List<AuthHint> EndHint(string url, int statusCode, params string[] cookieNames)
        {
            return new List<AuthHint> { new AuthHint { Url = url, StatusCode = statusCode, CookieNames = cookieNames.ToList(), HeaderNames = new List<string>(), IsLeadToEndState = true } };
        }

        static CookieContainer Parse(string cookieString)
        {
            var container = new CookieContainer();
            HttpUtility.ParseCookies(Host, cookieString, ref container);
            return container;
        }

        [Fact]
        public void NavigatedPageWithTheHintedCookiesIsASuccessfulLogin()
        {
            var cookies = Parse("FedAuth=77u/PD94bWw=; rtFa=abc");
            var hints = EndHint(Host + "_layouts/", 200, "FedAuth", "rtFa");
            Assert.True(AuthUtility.AreHintsSatisfiedForSuccessfulAuth(hints, 200, Host + "_layouts/15/start.aspx#/", cookies, ""));
            Assert.False(AuthUtility.AreHintsSatisfiedForSuccessfulAuth(hints, 200, Host + "_login/default.aspx", cookies, ""));
        }

        [Fact]
        public void CookieStringParsing()
        {
            var cookies = Parse(" a=1=2 ;b; =orphan;;c = x ").GetCookies(new System.Uri(Host));
            Assert.Equal(new[] { "a", "b", "c" }, cookies.Cast<System.Net.Cookie>().Select(c => c.Name).OrderBy(n => n));
            Assert.Equal("1=2", cookies["a"].Value);
            Assert.Equal("", cookies["b"].Value);
            Assert.Equal("x", cookies["c"].Value);
        }

        [Fact]
        public void HintRules()
        {
            var url = Host + "Pages/Home.aspx";
            var cookies = Parse("FedAuth=1");
            // Only a hint that leads to the end state counts; none at all is no success.
            var intermediate = EndHint(Host, 200, "FedAuth");
            intermediate[0].IsLeadToEndState = false;
            Assert.False(AuthUtility.AreHintsSatisfiedForSuccessfulAuth(intermediate, 200, url, cookies, ""));
            Assert.False(AuthUtility.AreHintsSatisfiedForSuccessfulAuth(new List<AuthHint>(), 200, url, cookies, ""));
            // The URL is a prefix compared without case; an empty one matches any page.
            Assert.True(AuthUtility.AreHintsSatisfiedForSuccessfulAuth(EndHint(Host.ToUpperInvariant() + "pages", 200), 200, url, cookies, ""));
            Assert.True(AuthUtility.AreHintsSatisfiedForSuccessfulAuth(EndHint(null, 0, "FedAuth"), 200, url, cookies, ""));
            // Status 0 matches any status, another must be equal.
            Assert.False(AuthUtility.AreHintsSatisfiedForSuccessfulAuth(EndHint(Host, 302), 200, url, cookies, ""));
            // Every named cookie must be set for the page.
            Assert.False(AuthUtility.AreHintsSatisfiedForSuccessfulAuth(EndHint(Host, 200, "FedAuth", "rtFa"), 200, url, cookies, ""));
            // One satisfied end-state hint among others is enough.
            var either = EndHint(Host, 200, "rtFa").Concat(EndHint(Host, 200, "FedAuth")).ToList();
            Assert.True(AuthUtility.AreHintsSatisfiedForSuccessfulAuth(either, 200, url, cookies, ""));
            // Named headers must appear in the response headers.
            var withHeader = EndHint(Host, 200);
            withHeader[0].HeaderNames.Add("X-Auth");
            Assert.False(AuthUtility.AreHintsSatisfiedForSuccessfulAuth(withHeader, 200, url, cookies, ""));
            Assert.True(AuthUtility.AreHintsSatisfiedForSuccessfulAuth(withHeader, 200, url, cookies, "x-auth: 1"));
        }

        [Fact]
        public void InitialLoginUrlIsTakenFromTheUrlParameter()
        {
            Assert.Equal("https://site.example.test/a b", HttpUtility.GetNamedNodeFromUrl(
                "https://login.example.test/_login?ReturnUrl=x&URL=https%3A%2F%2Fsite.example.test%2Fa+b#frag", "url"));
            Assert.Null(HttpUtility.GetNamedNodeFromUrl("https://login.example.test/_login?ReturnUrl=x", "url"));
            Assert.Null(HttpUtility.GetNamedNodeFromUrl("https://login.example.test/", "url"));
            Assert.Null(HttpUtility.GetNamedNodeFromUrl("", "url"));
        }
    }
}
