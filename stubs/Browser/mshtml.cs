// Stand-in for the mshtml COM interop (Internet Explorer's HTML document object model), a Windows component
// with no package. Plain interfaces with only the members 004's BrowserLoginPane calls; nothing here runs
// on this machine, as the WPF WebBrowser that hands these out does not.
using System.Collections;

namespace mshtml
{
    public interface IHTMLElement
    {
    }

    public interface IHTMLDOMNode
    {
        string nodeName { get; }
        IHTMLDOMNode appendChild(IHTMLDOMNode newChild);
    }

    public interface HTMLScriptElement : IHTMLElement
    {
        string type { get; set; }
        string text { get; set; }
    }

    public interface IHTMLElementCollection : IEnumerable
    {
    }

    public interface IHTMLDocument2
    {
        string cookie { get; set; }
        string readyState { get; }
        IHTMLElementCollection all { get; }
        IHTMLElement createElement(string eTag);
    }
}
