// Stand-in for the SHDocVw COM interop (the Internet Explorer WebBrowser ActiveX control and its
// DWebBrowserEvents2 source interface), a Windows component with no package. Only the members 004's
// BrowserLoginPane calls; nothing here runs on this machine, as the WPF WebBrowser that hosts it does not.
namespace SHDocVw
{
    public delegate void DWebBrowserEvents2_DownloadCompleteEventHandler();
    public delegate void DWebBrowserEvents2_NavigateErrorEventHandler(object pDisp, ref object URL, ref object Frame, ref object StatusCode, ref bool Cancel);

    public interface DWebBrowserEvents2_Event
    {
        event DWebBrowserEvents2_DownloadCompleteEventHandler DownloadComplete;
        event DWebBrowserEvents2_NavigateErrorEventHandler NavigateError;
    }

    public interface WebBrowser : DWebBrowserEvents2_Event
    {
        void Stop();
    }
}
