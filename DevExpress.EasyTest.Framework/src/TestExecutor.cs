/*
 * Runs EasyTest scripts. A script file, or every .ets entry in a folder, is parsed; then, for each
 * application the script names, any running instance is closed. A separate STA thread restores or
 * drops databases, starts the application through an IEasyTest adapter, builds command adapters
 * from it and runs the parsed commands in order. The main thread waits up to the script's time
 * limit and aborts the worker on timeout. It then closes the application and disposes the adapter.
 * Worker failures are logged with a capture of the application view, and events report test,
 * application and command progress.
 */
using System;
using System.IO;
using System.Threading;
using System.Diagnostics;
using System.ServiceProcess;

namespace DevExpress.EasyTest.Framework{
    public delegate void TestApplicationEventHandler(TestApplicationEventArgs args);

	public class TestExecutor{
		protected IEasyTest adapter;
		protected IEasyTestCommand commandAdapter;
		protected IEasyTestCustomCommand customCommandAdapter;
        protected Options options;
        protected ScriptParser scriptParser;

        /// <summary>
        /// Kills every process with the given name; a process that cannot be killed is skipped
        /// silently.
        /// </summary>
        static void KillServiceApp(string appName) {
            Process[] p = Process.GetProcessesByName(appName);
            foreach (Process proc in p) {
                try {
                    proc.Kill();
                }
                catch {
                }
            }            
        }
        /// <summary>
        /// Drops happen before restores, each database looked up by name in options.TestDatabases.
        /// </summary>
        void RestoreAndDropDatabases() {
            foreach(string databaseName in scriptParser.TestParameters.DatabasesToDrop) {
                options.TestDatabases[databaseName].CreateDatabaseUtils().Drop();
            }
            foreach(string databaseName in scriptParser.TestParameters.DatabasesToRestore) {
                options.TestDatabases[databaseName].CreateDatabaseUtils().Restore();
            }
        }
        /// <summary>
        /// Command adapters come from the current adapter, so this must run after RunApplication;
        /// with no adapter both fields keep their values.
        /// </summary>
        protected virtual void CreateCommandAdapter() {
            if (adapter != null) {
				commandAdapter = adapter.CreateCommandAdapter();
				customCommandAdapter = adapter.CreateCustomCommandAdapter();
			}
		}
        /// <summary>
        /// Reuses the stored adapter when there is one; otherwise builds a new one from the name
        /// and options, which RunApplication stores but CloseApplication only borrows.
        /// </summary>
        protected virtual IEasyTest GetCommonAdapter(string applicationName) {
			if (adapter == null)
                return new CommonAdapterCreator(applicationName,options).CommonAdapter;
            return adapter;
        }
        /// <summary>
        /// An empty name skips start-up. StartingApplication fires before the adapter starts the
        /// application, ApplicationStarted after it returns.
        /// </summary>
        protected virtual void RunApplication(string applicationName) {
            if (applicationName != "") {
                adapter = GetCommonAdapter(applicationName);
                TestApplication testApplication = options.Applications[applicationName];
                if (StartingApplication != null)
                    StartingApplication.Invoke(new TestApplicationEventArgs(applicationName));
                adapter.RunApplication(testApplication);
                if (ApplicationStarted != null)
                    ApplicationStarted.Invoke(new TestApplicationEventArgs(applicationName));
            }
        }
        protected virtual void CloseApplication(string applicationName) {
            if (applicationName != "") {
                IEasyTest commonAdapter = GetCommonAdapter(applicationName);
                commonAdapter.KillApplication(options.Applications[applicationName]);
                // An adapter made only for this kill is not kept, so it is disposed here.
                if (commonAdapter != adapter)
                    commonAdapter.Dispose();
            }
            // Processes with these names are killed on every close, even when no application name
            // was given.
            KillServiceApp("DW20");
            KillServiceApp("vs7jit");
            KillServiceApp("vsjitdebugger");
        }
        /// <summary>
        /// Captures the view on a helper thread and waits at most 10000 ms (10 s), so a hung
        /// capture cannot block the run; capture errors are dropped.
        /// </summary>
        protected virtual void LogApplicationView() {
			Thread logThread = new Thread(new ThreadStart(
				delegate() {
					try {
                        if (adapter != null)
                            Logger.ApplicationView(adapter.ApplicationViewStream(), adapter.ApplicationViewExtension());
                    } catch { }
				}
			));
            logThread.Start();
            logThread.Join(10000);
        }
        /// <summary>
        /// Fires BeforeExecuteCommand for every command, then skips commands bound to another
        /// application. Any failure is rethrown with a script position, which stops the remaining
        /// commands.
        /// </summary>
        protected virtual void InternalExecuteCommands(string applicationName) {
	        foreach(Command command in scriptParser.Commands) {
		        try {
                    if (BeforeExecuteCommand != null)
                        BeforeExecuteCommand.Invoke(command,null);
                    if (command.ApplicationName != null && command.ApplicationName != applicationName)
                        continue;
                    if (command is CustomCommand) {
                        if (customCommandAdapter != null)
					        ((CustomCommand)command).Execute(customCommandAdapter);
				        else
					        throw new ParserException(((CustomCommand)command).Signature + ": Unknown command", command.StartPosition);
			        }
			        else
				        command.Execute(commandAdapter,options);
		        }catch(EasyTestException ex) {
					if (ex.PositionInScript == null)
						ex.PositionInScript = command.StartPosition;
					throw ex;
				}catch(ThreadAbortException) {
					// RunTest aborting this worker on timeout surfaces here and is reported as a
					// timeout at the running command.
					throw new TestException("Test is aborted. Timeout expired", command.StartPosition);
                }catch(Exception exc) {
                    // Any other exception becomes a WarningException carrying its type name,
                    // message and stack trace.
                    string excStr = string.Format("The \"{0}\" exception occurs. Exeption text: \"{1}\", stack trace: \"{2}\".",
                        exc.GetType().FullName, exc.Message, exc.StackTrace);
                    if (exc.InnerException != null)
                        excStr += string.Format("InnerException stack trace: {0}.", exc.InnerException.Message);
                    throw new WarningException(excStr, command.StartPosition);
                }
			}
        }
        protected virtual void ParseScript(Stream testStream) {
            scriptParser.ParseTest(testStream,new AliasesComposer(options.Aliases,options.ProfileName), options.ScriptsPath);
        }
		/// <summary>
		/// Worker thread body; the argument is the application name. The order matters because
		/// command adapters are built from the adapter that RunApplication sets. Any exception is
		/// logged here with a view capture.
		/// </summary>
		private void ExecuteCommands(object applicationName) {
			try{
                RestoreAndDropDatabases();
				RunApplication(applicationName.ToString());
                CreateCommandAdapter();
				InternalExecuteCommands(applicationName.ToString());
			}catch(Exception exc) {
                Logger.Exception(exc);
                LogApplicationView();
			}
		}
        public TestExecutor(Options options) {
			this.options = options;
            scriptParser = new ScriptParser();
		}
        /// <summary>
        /// A missing folder does nothing. Folders matching *.ets are skipped, because
        /// RunTest(string) needs an existing file.
        /// </summary>
        public void RunBatch(string scriptsPath) {
            if (Directory.Exists(scriptsPath)) {
                string[] files = Directory.GetFileSystemEntries(scriptsPath, "*.ets");
                foreach(string file in files) {
                    RunTest(file);
                }
            }
        }
        public event EventHandler BeforeExecuteCommand;
        public event TestApplicationEventHandler StartingApplication;
        public event TestApplicationEventHandler ApplicationStarted;
        public event TestApplicationEventHandler ApplicationTestCompleted;
        public event EventHandler TestStarted;
        public event EventHandler TestCompleted;
        /// <summary>
        /// A non-existent file is ignored. Even when the run throws, the stream is closed, the log
        /// is finished and saved, and TestCompleted fires.
        /// </summary>
        public void RunTest(string fileName) {
            if(File.Exists(fileName)) {
                FileStream stream=new FileStream(fileName,FileMode.Open,FileAccess.Read,FileShare.Read);
                Logger.StartTest(Path.GetFileNameWithoutExtension(fileName));
                Logger.Save();
                if (TestStarted != null)
                    TestStarted(this, EventArgs.Empty);
                try {
                    options.ScriptsPath = Path.GetDirectoryName(fileName);
                    RunTest(stream);
                }
                finally {
				    stream.Close();
                    Logger.FinishTest();
                    Logger.Save();
				    if (TestCompleted != null)
					    TestCompleted(this, EventArgs.Empty);
                }
            }
        }
		/// <summary>
		/// The default limit is options.DefaultTimeout minutes (e.g. 5 gives 5 minutes). Any
		/// exception is logged and ends the run for the remaining applications.
		/// </summary>
		public virtual void RunTest(Stream testStream) {
			scriptParser.TestParameters.TimeLimit = new TimeSpan(0,options.DefaultTimeout,0);
            try {
                ParseScript(testStream);
                foreach (string applicationName in scriptParser.TestParameters.ApplicationNames) {
                    CloseApplication(applicationName);
                    try {
                        Thread executeCommandsThread = new Thread(new ParameterizedThreadStart(ExecuteCommands));
                        // Windows Forms and the COM browser objects that adapters use need a
                        // single-threaded apartment.
                        executeCommandsThread.SetApartmentState(ApartmentState.STA);
                        Logger.StartApplication(applicationName);
                        executeCommandsThread.Start(applicationName);
                        // Join returns false when the time limit passes first.
                        if (!executeCommandsThread.Join(scriptParser.TestParameters.TimeLimit)) {
                            executeCommandsThread.Abort();
                            LogApplicationView();
                            CloseApplication(applicationName);
                        }
                        else {
                           CloseApplication(applicationName);
                        }
                    }
                    catch (Exception exc) {
                        LogApplicationView();
                        throw exc;
                    }
                    finally {
                        Logger.FinishApplication();
                        if (ApplicationTestCompleted != null)
                            ApplicationTestCompleted(new TestApplicationEventArgs(applicationName));
						// Cleared after each application, so the next one gets a fresh adapter
						// from GetCommonAdapter.
						if (adapter != null) {
							adapter.Dispose();
							adapter = null;
						}
                    }
                }
            }
            catch (Exception exc) {
                Logger.Exception(exc);
            }
		}
	}
}
