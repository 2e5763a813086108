using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DevExpress.EasyTest.Framework;
using DevExpress.ExpressApp.EasyTest.WinAdapter;
using WinApp;

namespace WinAdapter.Tests {
    /// <summary>
    /// The example's main form shown on a UI thread of the test process, driven by parsed script
    /// lines through WinEasyTestCommandAdapter as TestExecutor runs them.
    /// </summary>
    sealed class AppUnderTest : IDisposable {
        static Control uiThread;
        public readonly MainForm Form;
        public readonly WinEasyTestCommandAdapter Adapter = new WinEasyTestCommandAdapter();
        public AppUnderTest() {
            if(uiThread == null) {
                ManualResetEvent ready = new ManualResetEvent(false);
                Thread thread = new Thread(delegate() {
                    uiThread = new Control();
                    IntPtr handle = uiThread.Handle;
                    ready.Set();
                    Application.Run();
                }) { IsBackground = true };
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                ready.WaitOne();
            }
            Form = (MainForm)Invoke(delegate {
                MainForm form = new MainForm(new List<Order> {
                    new Order { Number = 1, Customer = "Ann", Amount = 100 },
                    new Order { Number = 2, Customer = "Bob", Amount = 250 },
                    new Order { Number = 3, Customer = "Cid", Amount = 75 } });
                form.Show();
                return form;
            });
        }
        public object Invoke(Func<object> action) {
            return uiThread.Invoke(action);
        }
        public void Run(string script) {
            ScriptParser parser = new ScriptParser();
            parser.ParseTest(new MemoryStream(Encoding.Default.GetBytes(script)), new AliasesComposer(new TestAliasList(), null), null);
            foreach(Command command in parser.Commands) {
                try {
                    if(command is CustomCommand) {
                        ((CustomCommand)command).Execute(Adapter);
                    }
                    else {
                        command.Execute(Adapter, null);
                    }
                }
                catch(EasyTestException e) {
                    if(e.PositionInScript == null) {
                        e.PositionInScript = command.StartPosition;
                    }
                    throw;
                }
            }
        }
        public void Dispose() {
            Invoke(delegate { Form.Close(); return null; });
        }
    }
}
