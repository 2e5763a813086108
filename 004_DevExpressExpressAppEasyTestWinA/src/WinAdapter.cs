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
        /// Created on first use, and the first use also registers the remoting client type.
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
            // Waits until the started process is idle for input before connecting and waiting for
            // windows.
            mainProcess.WaitForInputIdle();
            // Built with no port, so this channel only makes outgoing calls and does not listen.
            TcpChannel channel = new TcpChannel();
            BaseRemotingRegistration.RegisterChannel(channel);
            // Process may initiate without a main form but with Logon form.
            if(!WinEasyTestCommandAdapter.WaitLogonForm()) {
                // The main form is awaited only when no logon form appeared.
                WinEasyTestCommandAdapter.WaitMainForm();
            }
        }
        public string ApplicationViewExtension(){
            return "jpeg";
        }

        public Stream ApplicationViewStream(){
            return WinEasyTestCommandAdapter.GetActiveFormImageStream();
        }


		public virtual void Dispose() {
		}
    }
}
