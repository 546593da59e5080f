/*
 * Provides WPF helpers for the WebBrowser control: an attached BindableSource property and urlmon
 * calls that change the user agent for the process session. Setting BindableSource on a WebBrowser
 * turns the string into a Uri and assigns it to Source, so a binding can drive navigation.
 * SetUserAgent replaces the user agent outright. AppendUserAgent builds one from a fixed base
 * string plus decorated text. Both send the refresh option first and then set the new value.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Text;
using System.Runtime.InteropServices;

namespace Galsarel.General.Utilities
{
    public class WebBrowserUtility
    {
        /// <summary>
        /// The default value is null, and each change runs OnBindableSourceChanged.
        /// </summary>
        public static readonly DependencyProperty BindableSourceProperty =
            DependencyProperty.RegisterAttached("BindableSource", typeof(string), typeof(WebBrowserUtility), new UIPropertyMetadata(null, OnBindableSourceChanged));

        public static string GetBindableSource(DependencyObject obj)
        {
            return (string)obj.GetValue(BindableSourceProperty);
        }

        public static void SetBindableSource(DependencyObject obj, string value)
        {
            obj.SetValue(BindableSourceProperty, value);
        }

        private static void OnBindableSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var browser = o as WebBrowser;
            // Objects other than a WebBrowser are ignored.
            if (browser == null) return;

            var value = e.NewValue as string;
            try
            {
                // Null or empty clears Source; any other value must parse as an absolute Uri, and
                // only ObjectDisposedException is swallowed here.
                browser.Source = !string.IsNullOrEmpty(value) ? new Uri(value) : null;
            }
            catch (ObjectDisposedException)
            { }
        }

       
        #region Private Variables

        private const int URLMON_OPTION_USERAGENT = 0x10000001;
        private const int URLMON_OPTION_USERAGENT_REFRESH = 0x10000002;

        #endregion

        #region DllImports

        [DllImport("urlmon.dll", CharSet = CharSet.Ansi)]
        private static extern int UrlMkSetSessionOption(
            int dwOption,
            string pBuffer,
            int dwBufferLength,
            int dwReserved);

        [DllImport("urlmon.dll", CharSet = CharSet.Ansi)]
        private static extern int UrlMkGetSessionOption(
            int dwOption,
            StringBuilder pBuffer,
            int dwBufferLength,
            ref int pdwBufferLength,
            int dwReserved);

        #endregion

        #region Set UserAgent

        /// <summary>
        /// Set UserAgent of WebBrowser
        /// </summary>
        /// <param name="userAgent">UserAgent String</param>
        public static bool SetUserAgent(string userAgent)
        {
            UrlMkSetSessionOption(URLMON_OPTION_USERAGENT_REFRESH, null, 0, 0);
            // Returns true only when the set call returns 0; the refresh call's result is ignored,
            // and a null userAgent fails when Length is read.
            return UrlMkSetSessionOption(URLMON_OPTION_USERAGENT, userAgent, userAgent.Length, 0) == 0;
        }

        #endregion

        public static bool AppendUserAgent(string userAgent, string startDecoration, string endDecoration)
        {
            int flag = 0;
            StringBuilder stringBuilder = new StringBuilder(500);
            stringBuilder.Append("Mozilla/5.0 (Windows NT 6.1; WOW64; Trident/7.0; AS; rv:11.0) like Gecko");

            // The base is never empty, so this test hinges on Contains: if the base already holds
            // userAgent, nothing is set, flag stays 0 and the method returns true. For userAgent
            // App with decorations " (" and ")", the new value is the base followed by " (App)".
            if (stringBuilder.Length > 0 &&  !(stringBuilder.ToString().Contains(userAgent)))
            {
                stringBuilder.Append(startDecoration);
                stringBuilder.Append(userAgent);
                stringBuilder.Append(endDecoration);

                string newUserAgent = stringBuilder.ToString();

                UrlMkSetSessionOption(URLMON_OPTION_USERAGENT_REFRESH, null, 0, 0);
                flag = UrlMkSetSessionOption(URLMON_OPTION_USERAGENT, newUserAgent, newUserAgent.Length, 0);
            }

            return flag == 0;
        }
    }
}
