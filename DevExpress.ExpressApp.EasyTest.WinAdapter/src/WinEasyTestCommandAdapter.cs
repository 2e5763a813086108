using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DevExpress.EasyTest.Framework;

namespace DevExpress.ExpressApp.EasyTest.WinAdapter {
    /// <summary>
    /// The command adapter inside the tested program, created there over remoting: it finds
    /// controls on the program's open forms, the active one first, and drives them through the
    /// wrappers.
    /// </summary>
    public class WinEasyTestCommandAdapter : BaseEasyTestCommandAdapter, IEasyTestCustomCommand {
        public const string LogonActionName = "Log On";
        private const int WaitTimeout = 30000;
        private const int ControlWaitTimeout = 3000;
        private delegate object FindHandler();
        private static ActionRunTimeInfos runningActions = new ActionRunTimeInfos();

        private static Form[] GetActiveForms() {
            List<Form> forms = new List<Form>();
            Form activeForm = Form.ActiveForm;
            if(activeForm != null && activeForm.Visible) {
                forms.Add(activeForm);
            }
            FormCollection openForms = Application.OpenForms;
            for(int i = openForms.Count - 1; i >= 0; i--) {
                Form form = openForms[i];
                if(form.Visible && !forms.Contains(form)) {
                    forms.Add(form);
                }
            }
            return forms.ToArray();
        }
        private static object WaitFor(FindHandler find, int timeout) {
            DateTime end = DateTime.Now.AddMilliseconds(timeout);
            object result = find();
            while(result == null && DateTime.Now < end) {
                Thread.Sleep(100);
                result = find();
            }
            return result;
        }
        private static bool IsLogonForm(Form form) {
            return new ControlFinder(form).FindControl(testTagTypes.Action, LogonActionName) != null;
        }
        /// <summary>
        /// Mono's Control.Invoke wraps what the UI thread throws in a TargetInvocationException;
        /// the commands expect the exception itself, as Windows hands it on.
        /// </summary>
        private static Exception Unwrap(Exception exception) {
            while(exception is TargetInvocationException && exception.InnerException != null) {
                exception = exception.InnerException;
            }
            return exception;
        }
        /// <summary>
        /// Mono runs Invoke on a control without a window handle on the calling thread, where
        /// Windows goes to the thread of its nearest parent with one: the handle is made there first.
        /// </summary>
        private static void CreateHandle(Control control) {
            Control owner = control;
            while(owner != null && !owner.IsHandleCreated) {
                owner = owner.Parent;
            }
            if(owner != null && owner != control) {
                owner.Invoke(new MethodInvoker(delegate { IntPtr handle = control.Handle; }));
            }
        }
        public override void SetFieldValue(string fieldName, string fieldValue) {
            try {
                base.SetFieldValue(fieldName, fieldValue);
            }
            catch(TargetInvocationException e) {
                throw Unwrap(e);
            }
        }
        public override void SelectRecord(string tableName, string[] columnCaptions, string[] cellValues, string actionName, bool execDefaultAction) {
            try {
                base.SelectRecord(tableName, columnCaptions, cellValues, actionName, execDefaultAction);
            }
            catch(TargetInvocationException e) {
                throw Unwrap(e);
            }
        }
        /// <summary>
        /// After the logon action the main form is awaited, as Login does.
        /// </summary>
        public override void DoAction(string actionName, string parameter) {
            base.DoAction(actionName, parameter);
            if(actionName == LogonActionName) {
                WaitMainForm();
            }
        }
        public object FindControl(testTagTypes tagType, string name) {
            return new ControlFinder(GetActiveForms()).FindControl(tagType, name);
        }
        public override bool IsControlExists(testTagTypes testTagType, string name) {
            return FindControl(testTagType, name) != null;
        }
        /// <summary>
        /// Waits a moment for a control that an action is still opening.
        /// </summary>
        public override BaseControl CreateControl(testTagTypes testTagType, string name) {
            object control = WaitFor(delegate { return FindControl(testTagType, name); }, ControlWaitTimeout);
            if(control == null) {
                throw new AdapterOperationException(string.Format("Cannot find the '{0}' control", name));
            }
            CreateHandle(control as Control);
            BaseControl result = BaseDXControl.CreateDXControl(control);
            result.Name = name;
            return result;
        }
        /// <summary>
        /// The action runs on its own thread, and the command returns when it ends or when it
        /// opens a form, such as a modal dialog that a later command handles. An action whose form
        /// a later action closes goes on from there, and that later action waits for it.
        /// </summary>
        protected override void ExceptionableAct(BaseControl control, string parameterValue, string message) {
            if(control == null || !control.Enabled) {
                base.ExceptionableAct(control, parameterValue, message);
            }
            Form[] formsBefore = GetActiveForms();
            Exception error = null;
            Thread thread = new Thread(delegate() {
                try {
                    control.Act(parameterValue);
                }
                catch(Exception e) {
                    error = e;
                }
            });
            thread.Start();
            DateTime end = DateTime.Now.AddMilliseconds(WaitTimeout);
            while(!thread.Join(100)) {
                Form newForm = Array.Find(GetActiveForms(), delegate(Form form) { return Array.IndexOf(formsBefore, form) == -1; });
                if(newForm != null) {
                    runningActions.Add(new ActionRunTimeInfo(thread, newForm, formsBefore.Length > 0 ? formsBefore[0] : null));
                    return;
                }
                if(DateTime.Now > end) {
                    return;
                }
            }
            WaitForActionsOfClosedForms();
            if(error != null) {
                throw Unwrap(error);
            }
        }
        private static void WaitForActionsOfClosedForms() {
            for(int i = runningActions.Count - 1; i >= 0; i--) {
                ActionRunTimeInfo info = runningActions[i];
                DateTime end = DateTime.Now.AddSeconds(1);
                while(info.Thread.IsAlive && info.ActiveForm.Visible && DateTime.Now < end) {
                    Thread.Sleep(50);
                }
                if(!info.ActiveForm.Visible) {
                    info.Thread.Join(WaitTimeout);
                }
                if(!info.Thread.IsAlive) {
                    runningActions.RemoveAt(i);
                }
            }
        }
        private object FindActionInTable(IGridControl grid, string actionName) {
            if(grid is DXGridControl) {
                ((DXGridControl)grid).ShowPopup();
            }
            return new ControlFinder(GetActiveForms()).FindActionInPopup(grid.GetWrappedControl(), actionName);
        }
        protected override bool IsActionVisibleInTable(string tableName, string actionName) {
            return FindActionInTable((IGridControl)CreateControl(testTagTypes.Table, tableName), actionName) != null;
        }
        protected override bool IsActionAvailableInTable(string tableName, string actionName) {
            object action = FindActionInTable((IGridControl)CreateControl(testTagTypes.Table, tableName), actionName);
            return action != null && BaseDXControl.CreateDXControl(action).Enabled;
        }
        /// <summary>
        /// No action name runs the table's default action, a double click on the cell.
        /// </summary>
        protected override void ExecuteActionInTable(ITableControl table, int rowIndex, int colIndex, string actionName) {
            IGridControl grid = (IGridControl)table;
            if(string.IsNullOrEmpty(actionName)) {
                grid.DoubleClickToCell(rowIndex, colIndex);
                return;
            }
            object action = FindActionInTable(grid, actionName);
            ExceptionableAct(action == null ? null : BaseDXControl.CreateDXControl(action), null,
                string.Format("It is impossible to perform operation: '{0}' in the table", actionName));
        }
        public void ExecuteCustomCommand(CustomCommand command) {
            switch(command.Signature) {
                case "CheckFieldIsAbsent":
                    new CheckFieldIsAbsent(command.Parameters).Execute(this, null);
                    break;
                case "CheckTableSelection":
                    new CheckTableSelectionCommand(command.Parameters).Execute(this, null);
                    break;
                case "SetTableSelection":
                    new SetTableSelectionCommand(command.Parameters).Execute(this, null);
                    break;
                case "ExecuteEditorAction":
                    IExecuteEditorActionCommand editor = CreateControl(testTagTypes.Field, command.Parameters.MainParameter.Value) as IExecuteEditorActionCommand;
                    if(editor == null) {
                        throw new AdapterOperationException(string.Format("The '{0}' field has no editor action", command.Parameters.MainParameter.Value));
                    }
                    editor.ExecuteAction();
                    break;
                default:
                    throw new CommandException(command.Signature + ": Unknown command", command.StartPosition);
            }
        }
        /// <summary>
        /// Fills the logon form's fields, the server and database only when given, and confirms it;
        /// DoAction then waits for the main form.
        /// </summary>
        public void Login(string userID, string password, string server, string dbName) {
            SetFieldValue("User Name", userID);
            SetFieldValue("Password", password);
            if(!string.IsNullOrEmpty(server)) {
                SetFieldValue("Server", server);
            }
            if(!string.IsNullOrEmpty(dbName)) {
                SetFieldValue("Database", dbName);
            }
            DoAction(LogonActionName, null);
        }
        /// <summary>
        /// Waits for the program's first form; true when it is the logon form.
        /// </summary>
        public bool WaitLogonForm() {
            Form[] forms = (Form[])WaitFor(delegate { Form[] open = GetActiveForms(); return open.Length > 0 ? open : null; }, WaitTimeout);
            return forms != null && Array.Exists(forms, IsLogonForm);
        }
        public bool WaitMainForm() {
            return WaitFor(delegate { return Array.Find(GetActiveForms(), delegate(Form form) { return !IsLogonForm(form); }); }, WaitTimeout) != null;
        }
        /// <summary>
        /// A JPEG picture of the active form, as it shows on the screen.
        /// </summary>
        public Stream GetActiveFormImageStream() {
            Form form = GetActiveForms()[0];
            MemoryStream stream = new MemoryStream();
            form.Invoke(new MethodInvoker(delegate {
                form.Refresh();
                Application.DoEvents();
                Rectangle bounds = form.RectangleToScreen(form.ClientRectangle);
                using(Bitmap bitmap = new Bitmap(bounds.Width, bounds.Height)) {
                    using(Graphics graphics = Graphics.FromImage(bitmap)) {
                        graphics.CopyFromScreen(bounds.Location, Point.Empty, bounds.Size);
                    }
                    bitmap.Save(stream, ImageFormat.Jpeg);
                }
            }));
            stream.Position = 0;
            return stream;
        }
        /// <summary>
        /// This adapter lives in the program it tests, which is already running.
        /// </summary>
        public override void RunApplication(TestApplication testApplication) {
        }
    }
}
