/*
 * Drives a Windows application under test from the test runner side. InternalRun starts the
 * process and waits for it to go idle and to accept connections on the CommunicationPort
 * parameter. It then registers a TCP channel and waits for a logon form or, failing that, the main
 * form. Commands, logon and screenshots all go through one WinEasyTestCommandAdapter, created
 * lazily as a client type at a localhost TCP address. KillApplication adds a direct kill of the
 * started process to the base behavior.
 */
using System;
using DevExpress.EasyTest.Framework;
using System.Diagnostics;
using System.Runtime.Remoting.Channels.Tcp;
using System.IO;
using System.Windows.Forms;

namespace DevExpress.ExpressApp.EasyTest.WinAdapter {
    public class WinAdapter : WinApplicationAdapter, IEasyTest, IDisposable {
        private WinEasyTestCommandAdapter commandAdapter;
        /// <summary>
        /// Created on first use and then reused, so every later call shares one adapter instance.
        /// </summary>
        private WinEasyTestCommandAdapter WinEasyTestCommandAdapter{
            get {
                if(commandAdapter == null) {
                    commandAdapter = (WinEasyTestCommandAdapter)CreateCommandAdapter();
                }
                return commandAdapter;                
            }
        }
        public virtual IEasyTestCommand CreateCommandAdapter() {
            BaseRemotingRegistration.RegisterClientType(typeof(WinEasyTestCommandAdapter), "tcp://localhost:" +
                TestApplication.GetParamValue("CommunicationPort"));
            return new WinEasyTestCommandAdapter();
        }
        public IEasyTestCustomCommand CreateCustomCommandAdapter() {
            return WinEasyTestCommandAdapter;
        }
        public virtual void Login(string userID, string password, string server, string dbName) {
            WinEasyTestCommandAdapter.Login(userID, password, server, dbName);
        }
        protected override void InternalRun(string appName, string arguments) {
            base.InternalRun(appName, arguments);
            mainProcess.WaitForInputIdle();
            // Under Mono WaitForInputIdle returns at once, so wait, within a bound, until the
            // program listens on its port.
            WaitForPort(int.Parse(TestApplication.GetParamValue("CommunicationPort")), DateTime.Now.AddSeconds(30));
            // The adapter is first touched below, only after this channel is registered.
            TcpChannel channel = new TcpChannel();
            BaseRemotingRegistration.RegisterChannel(channel);
            // Process may initiate without a main form but with Logon form.
            if(!WinEasyTestCommandAdapter.WaitLogonForm()) {
                WinEasyTestCommandAdapter.WaitMainForm();
            }
        }
        /// <summary>
        /// Opens and closes a TCP connection every 200 ms and returns on the first success. After
        /// the deadline it rethrows the last SocketException, which with 30 seconds means about 150
        /// tries.
        /// </summary>
        private static void WaitForPort(int port, DateTime deadline) {
            while(true) {
                try {
                    new System.Net.Sockets.TcpClient("localhost", port).Close();
                    return;
                }
                catch(System.Net.Sockets.SocketException) {
                    if(DateTime.Now > deadline) throw;
                    System.Threading.Thread.Sleep(200);
                }
            }
        }
        /// <summary>
        /// Under Mono the program's process is named after mono, not after its file, so the
        /// process started here is closed as well.
        /// </summary>
        public override void KillApplication(TestApplication testApplication) {
            base.KillApplication(testApplication);
            // InvalidOperationException, which is raised if the process has no association or has
            // already exited, is ignored. WaitForExit waits at most 10 seconds.
            try {
                if(!mainProcess.HasExited) {
                    mainProcess.Kill();
                    mainProcess.WaitForExit(10000);
                }
            }
            catch(InvalidOperationException) {
            }
        }
        /// <summary>
        /// Extension paired with the image stream from ApplicationViewStream.
        /// </summary>
        public string ApplicationViewExtension(){
            return "jpeg";
        }

        /// <summary>
        /// Image of the application's active form, taken through the command adapter.
        /// </summary>
        public Stream ApplicationViewStream(){
            return WinEasyTestCommandAdapter.GetActiveFormImageStream();
        }


		public virtual void Dispose() {
		}
    }
}
