/*
 * Drives a web application under test through Internet Explorer automation. RunApplication either
 * restarts IIS or starts a development web server on the URL's port, then opens a browser at the
 * URL and waits for the page to settle. KillApplication kills the process behind every recorded
 * browser window, then the development server. WaitForBrowserResponse polls each browser's Busy
 * state and the flags set by navigation and download event handlers, then reads page HTML for
 * comparison between passes. ApplicationViewStream serializes the first browser's page for the
 * log.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Collections;
using System.Diagnostics;
using System.Runtime.InteropServices;
using SHDocVw;
using mshtml;
using Microsoft.Win32;


namespace DevExpress.EasyTest.Framework{
    /// <summary>
    /// Holds browsers by index along with each one's window handle. Remove drops only the browser,
    /// so its handle stays in Handles until Clear.
    /// </summary>
    public class WebBrowserCollection {
        private ArrayList list = new ArrayList();
        public IEnumerator GetEnumerator() {
            return list.GetEnumerator();
        }
        public InternetExplorerClass this[int index] {
            get {
                return (InternetExplorerClass)list[index];
            }
        }
        public void Add(InternetExplorerClass browser) {
            list.Add(browser);
            handles.Add(browser.HWND);
        }
        public void Remove(InternetExplorerClass browser) {
            list.Remove(browser);
        }
        public int Count {
            get { return list.Count; }
        }
        public void Clear() {
            list.Clear();
            handles.Clear();
        }
        ArrayList handles=new ArrayList();
        public ArrayList Handles {
            get {
                return handles;
            }
        }
    };
	
	public partial class WebApplicationAdapter {

		protected WebBrowserCollection webBrowsers=new WebBrowserCollection();

        #region Win32API
		[DllImport("user32.dll", EntryPoint = "FindWindow")]
		public static extern int FindWindow(string lpClassName, string lpWindowName);

		[DllImport("user32.dll", EntryPoint = "FindWindowEx")]
		public static extern int FindWindowExA(int hWnd1, int hWnd2, string lpsz1, string lpsz2);

		[DllImport("user32.dll", EntryPoint = "PostMessage")]
		public static extern int PostMessage(int hWnd, int msg, int wParam, int lParam);

		[DllImport("user32.dll", EntryPoint = "GetWindowRect")]
		public static extern int GetWindowRect(int hWnd, ref RECT rect);

		[DllImport("user32.dll", EntryPoint = "GetWindowThreadProcessId")]
		public static extern int GetWindowThreadProcessId(int hWnd, ref IntPtr lpdwProcessId);
		public struct RECT {
			public int left;
			public int top;
			public int right;
			public int bottom;
		}
		#endregion Win32API

		private Process webDevWebServerProcess;
		/// <summary>
		/// Stops the server this adapter started, then every other process named WebDev.WebServer,
		/// waiting for each to exit before refreshing the tray.
		/// </summary>
		private void KillWebDevWebServer() {
			if(webDevWebServerProcess != null) {
				if(!webDevWebServerProcess.HasExited)
					webDevWebServerProcess.Kill();
				webDevWebServerProcess.WaitForExit();
				webDevWebServerProcess = null;
				ClearTray();
			}
			Process[] serverProcesses = Process.GetProcessesByName("WebDev.WebServer");
			if(serverProcesses.Length > 0) {
				for(int i = 0; i < serverProcesses.Length; i++) {
					serverProcesses[i].Kill();
					serverProcesses[i].WaitForExit();
				}
				ClearTray();
			}
		}
		/// <summary>
		/// The version is packed as major * 10 + minor, so 5.1 gives 51. Only 50, 51 and 52 locate
		/// the notification toolbar; on any other version iconHandle stays 0 and nothing is posted.
		/// </summary>
		private void ClearTray() {
			int iconHandle = 0, parentHandle = 0;
			int osVersion = System.Environment.OSVersion.Version.Major * 10 + System.Environment.OSVersion.Version.Minor;
			switch(osVersion) {
				case 50: // win 2k
					parentHandle = FindWindow("Shell_TrayWnd", null);
					parentHandle = FindWindowExA(parentHandle, 0, "TrayNotifyWnd", null);

					iconHandle = FindWindowExA(parentHandle, 0, "ToolbarWindow32", null);
					break;
				case 51: // xp
				case 52: // server 2003
					parentHandle = FindWindow("Shell_TrayWnd", null);
					parentHandle = FindWindowExA(parentHandle, 0, "TrayNotifyWnd", null);
					parentHandle = FindWindowExA(parentHandle, 0, "SysPager", null);

					iconHandle = FindWindowExA(parentHandle, 0, "ToolbarWindow32", "Notification Area");
					break;
				default:
					break;
			}
			if(iconHandle != 0) {
				const int WM_MOUSEMOVE = 512; //It's 0x200.  The same as hex.
				RECT rect = new RECT();
				GetWindowRect(iconHandle, ref rect);
				// Sweeps a mouse move every 4 pixels along the toolbar's vertical middle. lParam
				// packs y in the high word and x, relative to the toolbar, in the low word: height
				// 30 and 4 pixels in give (15 << 16) + 4 = 983044.
				for(int x = rect.left; x < rect.right; x += 4) {
					PostMessage(iconHandle, WM_MOUSEMOVE, 0, (((rect.bottom - rect.top) / 2) << 16) + x - rect.left);
				}
			}
		}


		private void RunWebDevWebServer(string physicalPath, string port) {
			string systemDirectory = System.Environment.SystemDirectory;
			// The Windows folder is the system directory cut just before SYSTEM, matched in any
			// case, so C:\WINDOWS\system32 gives C:\WINDOWS\.
			string windowsDirectory = systemDirectory.Substring(0, systemDirectory.ToUpper().IndexOf("SYSTEM"));
			string curVer  = System.Environment.Version.ToString(3);
			string webDevWebServerPath = windowsDirectory + @"Microsoft.NET\Framework\v" + curVer + @"\WebDev.WebServer.exe";
			KillWebDevWebServer();
			webDevWebServerProcess = new Process();
			physicalPath = physicalPath.Trim();
			// Strips a trailing separator, turning C:\site\ into C:\site, because a backslash just
			// before the closing quote of /path would be read as an escaped quote.
			if(physicalPath[physicalPath.Length - 1] == Path.DirectorySeparatorChar) {
				physicalPath = Path.GetDirectoryName(physicalPath);
			}
			webDevWebServerProcess.StartInfo.FileName = webDevWebServerPath;
			webDevWebServerProcess.StartInfo.Arguments = "/port:" + port + @" /path:""" + physicalPath + @"""";
			webDevWebServerProcess.StartInfo.UseShellExecute = true;
			webDevWebServerProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
			webDevWebServerProcess.Start();
        }

        public WebBrowserCollection WebBrowsers {
            get { return webBrowsers; }
        }
        /// <summary>
        /// Maps each recorded window handle to its owning process and kills it. Handles whose
        /// window or process is gone are ignored.
        /// </summary>
        public void KillApplication(TestApplication testApplication) {
            foreach (int h in webBrowsers.Handles) {
                try {
                    IntPtr processId = new IntPtr(-1);
                    GetWindowThreadProcessId(h, ref processId);
                    Process p = Process.GetProcessById((int)processId);
                    if (p != null)
                        p.Kill();
                    Thread.Sleep(1);
                }
                catch {
                }
            }
            webBrowsers.Clear();
            KillWebDevWebServer();
        }

        /// <summary>
        /// An empty PhysicalPath means the site runs under IIS, which is restarted. Otherwise the
        /// development server takes the port of Url, or the scheme's default port when none is
        /// given. The window is shown only after the first page settles.
        /// </summary>
        public virtual void RunApplication(TestApplication testApplication) {
            string url = testApplication.GetParamValue("Url");
            string physicalPath = testApplication.GetParamValue("PhysicalPath");
            if (string.IsNullOrEmpty(physicalPath)) {
                RestartIIS();
            }else {
                Uri u = new Uri(url);
                RunWebDevWebServer(physicalPath, u.Port.ToString());
            }
            object missing = null;
			webBrowsers.Clear();
			IWebBrowserApp browser = CreateWebBrowser();
			browser.Stop();
			browser.Navigate(url, ref missing, ref missing, ref missing, ref missing);
			WaitForBrowserResponse();
            browser.Visible = true;
		}

        /// <summary>
        /// Waits up to 60000 ms (60 s); a process still running then is killed and reported as
        /// hung.
        /// </summary>
        void ExecuteProcess(string exeName, string arguments) {
            Process process = new Process();
            process.StartInfo.FileName = exeName;
            process.StartInfo.Arguments = arguments;
            process.StartInfo.UseShellExecute = true;
            process.Start();
            if (!process.WaitForExit(60000)) {
                process.Kill();
                throw new Exception(string.Format("The '{0}{1}' process is hang-up.", exeName, arguments));
            }
        }

		protected virtual void RestartIIS() {
            ExecuteProcess("net"," stop w3svc");
            ExecuteProcess("net", " start w3svc");
        }
        /// <summary>
        /// Returns only an HTMLDocumentClass document; any other type raises AdapterException
        /// naming it.
        /// </summary>
        public IHTMLDocument2 GetDocument(int index) {
            if (!(WebBrowsers[index].Document is HTMLDocumentClass))
                throw new AdapterException("It's impossible to create document class for browser object (actual class name " + WebBrowsers[index].Document.ToString() + ")");
            return (IHTMLDocument2)WebBrowsers[index].Document;
        }
        /// <summary>
        /// Writes the first browser's root element HTML as UTF-16 into memory, rewound to 0 so the
        /// reader starts at the beginning.
        /// </summary>
        public Stream ApplicationViewStream() {
            IHTMLElement element = (IHTMLElement)((IHTMLDocument3)GetDocument(0)).getElementsByTagName("HTML").item(0, 0);
            MemoryStream stream = new MemoryStream();
            StreamWriter writer = new StreamWriter(stream, Encoding.Unicode);
            writer.Write(element.outerHTML);
            writer.Flush();
            stream.Position = 0;
            return stream;
        }
        public string ApplicationViewExtension(){
            return "html";
        }
        public void Dispose() {
            try {
                if (webBrowsers.Count != 0)
                    webBrowsers.Clear();
            }catch {
            }
        }
        /// <summary>
        /// Hands a browser from CreateWebBrowser back through the ref argument for a new window
        /// request.
        /// </summary>
        void OnNewWindow2(ref object browser, ref Boolean cancelNavigation) {
            browser = CreateWebBrowser();
        }
        void OnBeforeNavigateComplete(object pDisp,ref object URL, ref object Flags,
			ref object TargetFrameName,ref object PostData,ref object Headers,ref Boolean Cancel)
		{
			IsNavigationComplete = false;
		}
        /// <summary>
        /// Read by WaitForBrowserResponse. IsNavigationComplete goes false on BeforeNavigate or
        /// DownloadBegin and true on DocumentComplete; IsDownloaded goes false on DownloadBegin and
        /// true on DownloadComplete. Before any download completes, downloadCompleteTime is
        /// DateTime.MinValue, so the 3 s rule already holds.
        /// </summary>
        private bool IsDownloaded = true, IsNavigationComplete = true;
        DateTime downloadCompleteTime;
        void DownloadBegin(){
            IsNavigationComplete = false;
            IsDownloaded = false;
        }
        void DownloadComplete(){
            downloadCompleteTime = DateTime.Now;
            IsDownloaded = true;
        }
        /// <summary>
        /// A completed document whose URL contains smartnav, in any case, leaves navigation
        /// incomplete.
        /// </summary>
        void DocumentComplete(object obj,ref object url) {
			string urlstr = url.ToString().ToLower();
            if (urlstr.IndexOf("smartnav") == -1)
                IsNavigationComplete = true;
	    }
		/// <summary>
		/// Runs in passes: first wait until no browser reports Busy, then wait until navigation
		/// completes or 3000 ms have passed since the last download completed, then read each
		/// browser's HTML. Application.DoEvents pumps messages so browser events can update the
		/// flags while this thread waits.
		/// </summary>
		public void WaitForBrowserResponse() {
			Thread.Sleep(50);
			bool repeat;
			string[] content = new string[0];
			do {
				//pool html text
				int browsersCount = webBrowsers.Count;
				string[] oldcontent = new string[browsersCount];
				for(int i = 0; i < browsersCount; i++) {
					oldcontent[i] = i < content.Length ? content[i] : null;
				}
				content = new string[browsersCount];

				bool tryAgain = true;
				while(tryAgain) {
					tryAgain = false;
					// Scanning from the end means removing browser i, whose state can no longer be
					// read, does not shift the lower indices still to be checked.
					for(int i = webBrowsers.Count - 1; i >= 0; i--) {
						try {
							Application.DoEvents();
							if(webBrowsers[i].Busy) {
								tryAgain = true;
								Thread.Sleep(50);
								break;
							}
						    Application.DoEvents();
						}
						catch {
							webBrowsers.Remove(webBrowsers[i]);
						}
					}
				}
				// onload event chech
				while(true) {
                    Application.DoEvents();
                    TimeSpan timeAfterDownload = DateTime.Now.Subtract(downloadCompleteTime);
                    if (IsNavigationComplete || (IsDownloaded && timeAfterDownload.TotalMilliseconds > 3000))
						break;
					Thread.Sleep(50);
                    Application.DoEvents();
                }
				//compare with pooled text
				repeat = false;
				for (int i = 0; i < browsersCount; i++) {
					try {
				        IHTMLElement element = (IHTMLElement)((IHTMLDocument3)GetDocument(i)).getElementsByTagName("HTML").item(0, 0);
                        content[i] = element.outerHTML;
						repeat = (content[i] != oldcontent[i]);
					}
					catch {
					}
				}
				repeat &= (browsersCount != webBrowsers.Count);
			} while (repeat);
		}
	}
}
