using SHDocVw;

namespace DevExpress.EasyTest.Framework {
    public partial class WebApplicationAdapter {
        /// <summary>
        /// Creates a browser window with this adapter's handlers and keeps it in webBrowsers.
        /// </summary>
        InternetExplorerClass CreateWebBrowser() {
            InternetExplorerClass browser = new InternetExplorerClass();
            browser.NewWindow2 += OnNewWindow2;
            browser.BeforeNavigate2 += OnBeforeNavigateComplete;
            browser.DownloadBegin += DownloadBegin;
            browser.DownloadComplete += DownloadComplete;
            browser.DocumentComplete += DocumentComplete;
            webBrowsers.Add(browser);
            return browser;
        }
    }
}
