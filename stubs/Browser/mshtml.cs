// Stand-in for the browser's COM document types (mshtml): a host program this machine lacks; no document is ever loaded into them.
namespace mshtml {
    public interface IHTMLElement { string outerHTML { get; } }
    public interface IHTMLElementCollection { object item(object name, object index); }
    public interface IHTMLDocument2 { }
    public interface IHTMLDocument3 { IHTMLElementCollection getElementsByTagName(string v); }
    public class HTMLDocumentClass : IHTMLDocument2, IHTMLDocument3 {
        public IHTMLElementCollection getElementsByTagName(string v) { return null; }
    }
}
