// Stand-in for the browser's COM types (SHDocVw): a host program this machine lacks; it keeps the address it is sent to and loads nothing.
namespace SHDocVw {
    public delegate void DWebBrowserEvents2_NewWindow2EventHandler(ref object ppDisp, ref bool Cancel);
    public delegate void DWebBrowserEvents2_BeforeNavigate2EventHandler(object pDisp, ref object URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers, ref bool Cancel);
    public delegate void DWebBrowserEvents2_DownloadBeginEventHandler();
    public delegate void DWebBrowserEvents2_DownloadCompleteEventHandler();
    public delegate void DWebBrowserEvents2_DocumentCompleteEventHandler(object pDisp, ref object URL);
    public interface IWebBrowserApp {
        void Stop();
        void Navigate(string URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers);
        bool Visible { get; set; }
    }
    public class InternetExplorerClass : IWebBrowserApp {
        public event DWebBrowserEvents2_NewWindow2EventHandler NewWindow2;
        public event DWebBrowserEvents2_BeforeNavigate2EventHandler BeforeNavigate2;
        public event DWebBrowserEvents2_DownloadBeginEventHandler DownloadBegin;
        public event DWebBrowserEvents2_DownloadCompleteEventHandler DownloadComplete;
        public event DWebBrowserEvents2_DocumentCompleteEventHandler DocumentComplete;
        public int HWND { get { return 0; } }
        public bool Busy { get { return false; } }
        public object Document { get { return null; } }
        public bool Visible { get; set; }
        public void Stop() { }
        public void Navigate(string URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers) {
            bool cancel = false;
            object url = URL;
            if(BeforeNavigate2 != null) BeforeNavigate2(this, ref url, ref Flags, ref TargetFrameName, ref PostData, ref Headers, ref cancel);
            if(cancel) return;
            if(DownloadBegin != null) DownloadBegin();
            if(DownloadComplete != null) DownloadComplete();
            if(DocumentComplete != null) DocumentComplete(this, ref url);
        }
    }
}
