/*
 * Starts and stops a desktop application under test as a local process; as a MarshalByRefObject
 * without a lease it can be used across application domains. RunApplication takes FileName and
 * Arguments from the TestApplication and starts the file with the user and machine environment
 * from the registry merged in. KillApplication derives the process name from FileName, stops a
 * running Windows service of that name, then closes each matching process, first through its main
 * window and then by Kill.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.ServiceProcess;
using Microsoft.Win32;
using System.Collections.Specialized;

namespace DevExpress.EasyTest.Framework{
    public class WinApplicationAdapter:MarshalByRefObject {
		protected Process mainProcess = new Process();
		static StringCollection windowClassNames=new StringCollection();
        TestApplication testApplication;
        /// <summary>
        /// A variable not yet set takes the registry value. A variable that is set gains the ';'
        /// parts it lacks, but only when the registry value has more parts: A;B plus A;B;C gives
        /// A;B;C, while A;B plus C leaves A;B.
        /// </summary>
        void AddEnvironmentVariables(RegistryKey registryKey) {
				//Add its key/values to the Dictionary.
			foreach (string valueName in registryKey.GetValueNames()) {
                string newVariables = mainProcess.StartInfo.EnvironmentVariables[valueName];
                string varValue = registryKey.GetValue(valueName).ToString();
                if (newVariables != null && newVariables != String.Empty) {
                    string[] currentVariableValues = newVariables.Split(';');
                    string[] varValues = varValue.Split(';');
                    if (varValues != null && currentVariableValues != null && varValues.Length > currentVariableValues.Length) {
                        foreach (string v in varValues) {
                            if (Array.IndexOf(currentVariableValues, v) == -1)
                                newVariables = newVariables + ";" + v;
                        }
                        mainProcess.StartInfo.EnvironmentVariables[valueName] = newVariables;
                    }
                }else
                    mainProcess.StartInfo.EnvironmentVariables[valueName] = varValue;
			}
        }
        /// <summary>
        /// Maps msiexec to the MSIServer service. A running match is stopped and waited for with no
        /// time limit.
        /// </summary>
        void StopService(string serviceName) {
            if (serviceName == "msiexec")
                serviceName = "MSIServer";
            ServiceController[] services = ServiceController.GetServices();
            foreach(ServiceController service in services) {
                if(service.ServiceName == serviceName && service.Status == ServiceControllerStatus.Running) {
                    service.Stop();
                    service.WaitForStatus(ServiceControllerStatus.Stopped);
                }
            }
        }
        protected TestApplication TestApplication{
            get { return testApplication; }
        }
		protected virtual void InternalRun(string appName, string arguments) {
            // Quoted so paths with spaces start on Windows; Mono takes the full path unquoted.
            mainProcess.StartInfo.FileName = Environment.OSVersion.Platform == PlatformID.Win32NT ? '"' + appName + '"' : Path.GetFullPath(appName);
            mainProcess.StartInfo.Arguments = arguments;
            // UseShellExecute must be false for the merged environment variables to reach the new
            // process.
            mainProcess.StartInfo.UseShellExecute = false;
            // Only a rooted path sets the working directory, so C:\App\My.exe runs in C:\App,
            // while a bare name keeps the default.
            if (Path.GetPathRoot(appName) != string.Empty)
                mainProcess.StartInfo.WorkingDirectory = Path.GetDirectoryName(appName);
            // User variables are merged first, so the machine key can only fill unset variables or
            // add parts.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey("Environment"))
                AddEnvironmentVariables(key);
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\Session Manager\Environment"))
                AddEnvironmentVariables(key);
            try {
                mainProcess.Start();
            }
            catch (Exception exc) {
                throw new Exception(string.Format("There is an error on running the file \"{0}\", inner exception: \"{1}\"", mainProcess.StartInfo.FileName, exc.Message), exc);
            }
        }
        /// <summary>
        /// Drops folder and extension: C:\App\My.exe gives My.
        /// </summary>
        protected string GetProcessName(TestApplication testApplication) {
            return Path.GetFileNameWithoutExtension(Path.GetFileName(testApplication.GetParamValue("FileName")));
        }
        public virtual void KillApplication(TestApplication testApplication) {
            string processName = GetProcessName(testApplication);
            if (processName != "") {
                StopService(processName);
                CloseApplication(processName, false);
            }
        }
        public void RunApplication(string appFileName, string arguments) {
            InternalRun(appFileName, arguments);
        }
        public virtual void RunApplication(TestApplication testApplication) {
            this.testApplication = testApplication;
            RunApplication(testApplication.GetParamValue("FileName"), testApplication.FindParamValue("Arguments"));
        }
        public override object InitializeLifetimeService(){
            //Return null to never expire
            return null;
        }
        /// <summary>
        /// For each matching process, waits up to 30000 ms, or 1 ms when force is true, in steps of
        /// at most 1000 ms; after 29600 ms spent, the last step is 400 ms. Each step calls
        /// CloseMainWindow once per new non-zero main window handle. A process still running
        /// afterwards is killed and given 10000 ms to exit.
        /// </summary>
        public void CloseApplication(string processName, bool force){
            Process[] processes=Process.GetProcessesByName(processName);
            foreach (Process p in processes){
                int waitTimeMs= (force == true) ? 1 : 30*1000;

                DateTime startCloseAttempting = DateTime.Now;
                TimeSpan spentTime = TimeSpan.Zero;
                bool exited = false;
                IntPtr lastMainWindowHandle = IntPtr.Zero;
                while (spentTime.TotalMilliseconds < waitTimeMs) {
                    //Refresh process information
                    p.Refresh();
                    //If a main window handle identifier has been chanched, try to close it
                    if (p.MainWindowHandle != lastMainWindowHandle && p.MainWindowHandle != IntPtr.Zero) {
                        lastMainWindowHandle = p.MainWindowHandle;
                        try {
                            p.CloseMainWindow();
                        } catch (Exception e) {
                            Logger.AddMessage(string.Format("Process.CloseMainWindow return error:\n'{1}'", processName, e.Message));
                        }
                    }
                    if (p.WaitForExit(Math.Min(1000, (int)(waitTimeMs - spentTime.TotalMilliseconds)))) {
                        exited = true;
                        break;
                    }
                    //calculate spent time
                    spentTime = DateTime.Now - startCloseAttempting;
                }
                if (!exited) {
                    //try kill
                    Logger.AddMessage(string.Format("The process '{0}' was not closed in 30 seconds after the Process.CloseMainWindow was invoked, trying to kill this process", processName));
                    try {
                        p.Kill();
                    } catch (Exception e) {
                        Logger.AddMessage(string.Format("Process name: '{0}' is not killed.\nReason:\n'{1}'", processName, e.Message));
                    }
                    if (!p.WaitForExit(10 * 1000)) {
                        Logger.AddMessage(string.Format("Process name: '{0}' doesn't exited in 10 seconds after the Process.Kill was invoked", processName));
                    }
                }
            }
        }
	}
}
