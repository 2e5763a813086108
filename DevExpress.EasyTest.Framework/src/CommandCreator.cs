/*
 * Pairs each script command word with a factory and implements the built-in commands. A creator's
 * GetSignature names the word, and CreateCommand returns a fresh command that is then parsed from
 * a CommandCreationParam. That parameter object carries the script lines and the header line
 * index. Each command's InternalExecute turns its parsed parameters into calls on
 * IEasyTestCommand. FillForm runs one FillFieldCommand per parameter, and table checks go through
 * BaseTableCommand, which matches expected rows cell by cell. Many commands derive from
 * ExceptionableCommand, so a '!' prefix reverses what counts as success.
 */
using System.Collections;
using System;
using System.Collections.Generic;

namespace DevExpress.EasyTest.Framework {
    public abstract class CommandCreator {
        public abstract string GetSignature();
        public abstract Command CreateCommand();
    }
    /// <summary>
    /// Carries the script lines and the index of the command's header line into ParseCommand.
    /// TestParameters stays null when the two-argument constructor is used.
    /// </summary>
    public class CommandCreationParam {
        private TestParameters testParameters = null;
        private ScriptStringList scriptLines = null;
        private int lineIndex = 0;

        public CommandCreationParam(ScriptStringList scriptLines, int lineIndex) {
            this.scriptLines = scriptLines;
            this.lineIndex = lineIndex;
        }

        public CommandCreationParam(ScriptStringList scriptLines, int lineIndex, TestParameters testParameters) {
            this.scriptLines = scriptLines;
            this.lineIndex = lineIndex;
            this.testParameters = testParameters;
        }
        public ScriptStringList ScriptLines { get { return this.scriptLines; } }
        public int LineIndex { get { return this.lineIndex; } }
        public TestParameters TestParameters { get { return this.testParameters; } }
    }
    public class OpenModuleCommandCreator : CommandCreator {
        public override Command CreateCommand() {
            return new OpenModuleCommand();
        }
        public override string GetSignature() {
            return "OpenModule";
        }
    }
    public class OpenModuleCommand : ExceptionableCommand {
        public OpenModuleCommand() {
            HasMainParameter = true;
        }
        /// <summary>
        /// The main parameter, the text after the command word, is the module name.
        /// </summary>
        protected override void InternalExecute(IEasyTestCommand adapter) {
            adapter.OpenModule(Parameters.MainParameter.Value);
        }
    }
    [Serializable]
    public class CustomCommand : Command {
        private string signature = string.Empty;
        public CustomCommand() {
            HasMainParameter = true;
        }
        protected override void InternalExecute(IEasyTestCommand adapter) {
        }
        public void Execute(IEasyTestCustomCommand adapter){
            adapter.ExecuteCustomCommand(this);
        }
		public string Signature{
            get { return signature; }
            set { signature = value; }
        }
    }
    public class ActionCommandCreator : CommandCreator {
        public override Command CreateCommand() {
            return new ActionCommand();
        }
        public override string GetSignature() {
            return "Action";
        }
    }
    public class ActionCommand : ExceptionableCommand {
        public ActionCommand() {
            HasMainParameter = true;
            HasExtraParameter=true;
        }
        /// <summary>
        /// The main parameter is the action name. The extra parameter is the text in parentheses on
        /// the header line, e.g. "*Action Save(abc)" calls DoAction("Save", "abc").
        /// </summary>
        protected override void InternalExecute(IEasyTestCommand adapter) {
            adapter.DoAction(Parameters.MainParameter.Value, Parameters.ExtraParameter.Value);
        }
    }
    public class ActionVisibleCommandCreator : CommandCreator {
        public override Command CreateCommand() {
            return new ActionVisibleCommand();
        }
        public override string GetSignature() {
            return "ActionVisible";
        }
    }
	public abstract class ActionInTableCommand : ExceptionableCommand {
		private string tableName;
		private string actionName;
		protected string TableName {
			get { return tableName; }
			set { tableName = value; }
		}
		protected string ActionName {
			get { return actionName; }
			set { actionName = value; }
		}
		/// <summary>
		/// Splits "Table.Action" into a table name and an action name when all of these hold: the
		/// text is not quoted, it contains a dot, the first dot does not start a "...", and the
		/// part before the first dot is an existing table. Example: "Orders.Delete" with an Orders
		/// table gives table "Orders" and action "Delete". "Save..." and "'A.B'" are not split, and
		/// the quotes are trimmed from the second to give "A.B". An empty table name makes the
		/// adapter look the action up among all actions.
		/// </summary>
		protected virtual void InitializeNames(IEasyTestCommand adapter) {
			actionName = Parameters.MainParameter.Value;
			tableName = "";
			string[] parts = Parameters.MainParameter.Value.Split('.');
            bool quoted=actionName.StartsWith("'") && actionName.EndsWith("'");
            if (!quoted && actionName.IndexOf('.') != -1 && (actionName.IndexOf("...") == -1 || actionName.IndexOf('.') != actionName.IndexOf("..."))) {
				if (adapter.IsTableExists(parts[0])) {
					tableName = parts[0];
					actionName = actionName.Remove(0, actionName.IndexOf(".") + 1);
				}
			}
			actionName = actionName.Trim('\'');
		}
		public ActionInTableCommand() {
			HasMainParameter = true;
		}
	}
    public class ActionVisibleCommand : ActionInTableCommand {
        protected override void InternalExecute(IEasyTestCommand adapter) {
			InitializeNames(adapter);
            // With '!' the action must be hidden. A visible action raises CommandException. A
            // hidden one raises AdapterOperationException, which ExceptionableCommand.Execute
            // swallows for '!' commands, so the step passes.
            if (isExceptable) {
                if (adapter.IsActionVisible(TableName, ActionName)) {
                    throw new CommandException("Action: '" + Parameters.MainParameter.Value + "' is" + (isExceptable ? "" : " not") + " visible", StartPosition);
                }
                else {
                    throw new AdapterOperationException("Action: '" + Parameters.MainParameter.Value + "' is" + (isExceptable ? "" : " not") + " visible");
                }
            }
            else {
                if (!adapter.IsActionVisible(TableName, ActionName)) {
                    throw new AdapterOperationException("Action: '" + Parameters.MainParameter.Value + "' is" + (isExceptable ? "" : " not") + " visible");
                }
            }
        }
    }
    public class ActionAvailableCommandCreator : CommandCreator {
        public override Command CreateCommand() {
            return new ActionAvailableCommand();
        }
        public override string GetSignature() {
            return "ActionAvailable";
        }
    }
    public class ActionAvailableCommand : ActionInTableCommand {
        protected override void InternalExecute(IEasyTestCommand adapter) {
			InitializeNames(adapter);
            // Same scheme as ActionVisibleCommand: with '!', an available action is an error and
            // an unavailable one passes through the swallowed AdapterOperationException.
            if (isExceptable) {
                if (adapter.IsActionAvailable(TableName, ActionName)) {
                    throw new CommandException("Action: '" + Parameters.MainParameter.Value + "' is" + (isExceptable ? "" : " not") + " available", StartPosition);
                }
                else {
                    throw new AdapterOperationException("Action: '" + Parameters.MainParameter.Value + "' is" + (isExceptable ? "" : " not") + " available");
                }
            }
            else {
                if (!adapter.IsActionAvailable(TableName, ActionName)) {
                    throw new AdapterOperationException("Action: '" + Parameters.MainParameter.Value + "' is" + (isExceptable ? "" : " not") + " available");
                }
            }
        }
    }
    public class FieldVisibleCommandCreator : CommandCreator {
        public override Command CreateCommand() {
            return new FieldVisibleCommand();
        }
        public override string GetSignature() {
            return "FieldVisible";
        }
    }
    public class FieldVisibleCommand : ExceptionableCommand {
        public FieldVisibleCommand() {
            HasMainParameter = true;
        }
        protected override void InternalExecute(IEasyTestCommand adapter) {
            string fieldName = Parameters.MainParameter.Value;
            // With '!' the field must be hidden. A visible field raises CommandException, while a
            // hidden field's AdapterOperationException is swallowed by
            // ExceptionableCommand.Execute.
            if (isExceptable) {
                if (adapter.IsFieldVisible(fieldName))
                    throw new CommandException("Field: '" + Parameters.MainParameter.Value + "' is" + (isExceptable ? "" : " not") + " visible", StartPosition);
                else
                    throw new AdapterOperationException("Field: '" + Parameters.MainParameter.Value + "' is" + (isExceptable ? "" : " not") + " visible");
            }
            else {
                if (!adapter.IsFieldVisible(fieldName))
                    throw new AdapterOperationException("Field: '" + Parameters.MainParameter.Value + "' is" + (isExceptable ? "" : " not") + " visible");
            }
        }
    }
    public class FillFormCommandCreator : CommandCreator {
        public override Command CreateCommand() {
            return new FillFormCommand();
        }
        public override string GetSignature() {
            return "FillForm";
        }
    }
    /// <summary>
    /// Keeps its own '!' flag because it is not an ExceptionableCommand. The flag is passed to each
    /// per-field command instead.
    /// </summary>
    public class FillFormCommand : Command {
        private bool isExceptable = false;
        public FillFormCommand()
            : base() {
            PrefixTypes = PrefixType.ExceptionalCommand;
        }

        public override void ParseCommand(CommandCreationParam commandCreationParam) {
            isExceptable = commandCreationParam.ScriptLines[commandCreationParam.LineIndex].Line[0] == '!';
            base.ParseCommand(commandCreationParam);       
        }
        /// <summary>
        /// One FillFieldCommand instance is reused. Its parameters are replaced before each run, so
        /// it always sees exactly one field. The first field that raises an exception stops the
        /// loop. With '!', a field that is set successfully raises "Exceptional command is
        /// executed".
        /// </summary>
        protected override void InternalExecute(IEasyTestCommand adapter) {
            FillFieldCommand fillFieldCommand = new FillFieldCommand();
            fillFieldCommand.SetIsExceptable(isExceptable);
            foreach (Parameter p in Parameters) {
                fillFieldCommand.Parameters.Clear();
                fillFieldCommand.Parameters.Add(p);
                fillFieldCommand.Execute(adapter, null);
            }
        }
    }
    public class FillFieldCommand : ExceptionableCommand {
        public void SetIsExceptable(bool isExceptable) {
            this.isExceptable = isExceptable;
        }
        /// <summary>
        /// Errors are reported at the field's own script line rather than at the FillForm header.
        /// </summary>
        public override PositionInScript StartPosition {
            get {
                return parameters[0].PositionInScript;
            }
        }
        protected override void InternalExecute(IEasyTestCommand adapter) {
            // Each parameter's name is the field name and its value is the text to write.
            adapter.SetFieldValue(parameters[0].Name, parameters[0].Value);
        }
    }
    public class CheckHintCommandCreator : CommandCreator {
        public override Command CreateCommand()
        {
            return new CheckActionsHintCommand();
        }
        public override string GetSignature()
        {
            return "CheckActionsHint";
        }
    }
    public class CheckActionsHintCommand : Command {
        protected override void InternalExecute(IEasyTestCommand adapter) {
            MultiLineComparisionHelper helper=new MultiLineComparisionHelper();
            // Each parameter names an action and its expected hint. The first mismatch raises
            // TestException at that parameter's line.
            foreach (Parameter param in Parameters) {
                string actualHint = adapter.GetHint(param.Name);
                string compareRes=helper.Compare("CheckActionsHint", param,actualHint,"action's hint");
                if (!String.IsNullOrEmpty(compareRes)) {
                    throw new TestException(compareRes, param.PositionInScript);
                }
            }
        }
    }
    public class CheckFieldValuesCommandCreator : CommandCreator {
        public override Command CreateCommand() {
            return new CheckFieldValuesCommand();
        }
        public override string GetSignature() {
            return "CheckFieldValues";
        }
    }
    public class CheckFieldValuesCommand : ExceptionableCommand {
        protected override void InternalExecute(IEasyTestCommand adapter) {
            MultiLineComparisionHelper helper = new MultiLineComparisionHelper();
            // Each parameter names a field and its expected value. The first mismatch raises
            // TestException at that parameter's line.
            foreach (Parameter param in Parameters) {
                string actualValue = adapter.GetFieldValue(param.Name);
                string compareRes = helper.Compare("CheckFieldValues", param, actualValue, "field value");
                if (!String.IsNullOrEmpty(compareRes)) {
                    throw new TestException(compareRes, param.PositionInScript);
                }
            }
        }
    }
    public class CheckTableCommandCreator : CommandCreator {
        public override Command CreateCommand() {
            return new CheckTableCommand();
        }
        public override string GetSignature() {
            return "CheckTable";
        }
    }
    /// <summary>
    /// The adapter is kept in a field so the private row-matching helpers can use it. A subclass
    /// can hook in through OnExecuting before any row is checked, through ProcessRow after a row
    /// matches, and through FreeResources at the end.
    /// </summary>
    public class BaseTableCommand : Command {
        protected string tableName;
        protected string searchTrace;
        protected IEasyTestCommand adapter;

        public BaseTableCommand() : base() {
            HasMainParameter = true;
        }
        /// <summary>
        /// The Columns parameter is required only when the table has rows. For an empty table, its
        /// absence yields no columns. Each caption must resolve to a column index, otherwise
        /// TestException is raised.
        /// </summary>
        private ArrayList GetColumnIndexes() {
            string[] columnCaptions;
            if (Parameters["Columns"] != null) {
                columnCaptions = Parameters["Columns"].ParseValue();
            }
            else if (adapter.GetTableRowCount(tableName) > 0) {
                throw new ParserException("The 'Columns' parameter not specified");
            }
            else {
                return new ArrayList();
            }
            ArrayList columnIndexes = new ArrayList();
            foreach (string columnCaption in columnCaptions) {
                int columnIndex = adapter.GetColumnIndex(tableName, columnCaption);
                if (columnIndex == -1) {
                    throw new TestException(string.Format("Specified column '{0}' was not found in a table", columnCaption, adapter.GetColumnCaptions(tableName)));
                }
                columnIndexes.Add(columnIndex);
            }
            return columnIndexes;
        }
        /// <summary>
        /// Example: "Row3" gives index 2, and a bare "Row" gives -1, meaning any row may match. A
        /// suffix that is not a number makes Convert.ToInt32 throw.
        /// </summary>
        private int GetRowNumber(string paramName) {
            string result = paramName.Remove(0, "Row".Length);
            if (result != "")
                return Convert.ToInt32(result) - 1;
            return -1;
        }
        /// <summary>
        /// An expected empty value also matches a null cell. On the first mismatching column, the
        /// row's checked cells are ended with a line break in searchTrace and false is returned. A
        /// full match is passed to ProcessRow for the final answer.
        /// </summary>
        private bool InternalProcessRow(ArrayList columnIndexes, string[] cellValues, int rowNumber) {
            for (int i = 0; i < columnIndexes.Count; i++) {
                string currentCellValue = adapter.GetCellValue(tableName, rowNumber, (int)columnIndexes[i]);
                searchTrace += "'" + currentCellValue + "', ";
                bool valueEquals = (cellValues[i] == string.Empty && (currentCellValue == string.Empty || currentCellValue == null));
                if (!valueEquals && (cellValues[i] != currentCellValue)) {
                    searchTrace = searchTrace.TrimEnd(new char[] { ',', ' ' });
                    searchTrace += '\n';
                    return false;
                }
            }
            return this.ProcessRow(columnIndexes, cellValues, rowNumber);
        }
        /// <summary>
        /// Checks rows from 0 up to, but not including, finishRow and stops at the first match.
        /// </summary>
        private bool IsRowFound(ArrayList ColumnIndexes, string[] CellValues, int finishRow) {
            bool result = false;
            for (int i = 0; i < finishRow; i++) {
                if (InternalProcessRow(ColumnIndexes, CellValues, i)) {
                    result = true;
                    break;
                }
            }
            return result;
        }
        protected virtual void OnExecuting() { }
        protected virtual void FreeResources() { }
        protected virtual bool ProcessRow(ArrayList columnIndexes, string[] cellValues, int rowNumber) {
            return true;
        }
        protected override void InternalExecute(IEasyTestCommand adapter) {
            this.adapter = adapter;
            // A missing main parameter means the empty name, which the adapter treats as the
            // default table.
            tableName = parameters.MainParameter != null ? parameters.MainParameter.Value : string.Empty;
            if (!adapter.IsTableExists(tableName)) {
                if (tableName == string.Empty) {
                    throw new TestException("The default table not found");
                }
                else {
                    throw new TestException("The table '" + tableName + "' not found");
                }
            }
            OnExecuting();
            int tableRowCount = adapter.GetTableRowCount(tableName);
            ArrayList columnIndexes = GetColumnIndexes();
            try {
                // Starts at 1 because the first parameter is taken to be Columns. Each later
                // parameter must be a "Row" or "RowN" line.
                for (int i = 1; i < Parameters.Count; i++) {
                    string[] cellValues = Parameters[i].ParseValue();
                    if (!Parameters[i].Name.StartsWith("Row")) {
                        throw new CommandException("Incorrect syntax. The 'Row' parameter wasn't found", Parameters[i].PositionInScript);
                    }
                    string currentRowString = "'" + string.Join("', '", cellValues) + "'";
                    int rowNumber = GetRowNumber(Parameters[i].Name);
                    // Example: "Row2" against a one-row table gives index 1, which is greater than
                    // 0, so the row is reported missing.
                    if (rowNumber > tableRowCount - 1) {
                        throw new TestException("Specified row was not found in a table:\n" + currentRowString);
                    }
                    if (columnIndexes.Count != cellValues.Length) {
                        // Search rows are identified in the message by their parameter position,
                        // and numbered rows by their 1-based number.
                        throw new TestException(string.Format("Columns count differs from values count in row {0}.", rowNumber == -1 ? i : rowNumber + 1));
                    }
                    bool isFound = false;
                    // The trace is reset for each expected row, so an error lists only the rows
                    // checked for that one.
                    searchTrace = string.Empty;
                    if (rowNumber != -1) {
                        isFound = InternalProcessRow(columnIndexes, cellValues, rowNumber);
                    }
                    else {
                        isFound = IsRowFound(columnIndexes, cellValues, tableRowCount);
                    }
                    // A row parameter marked as not equal must not be found. Otherwise it must be
                    // found.
                    if (Parameters[i].IsEqual) {
                        if (!isFound) {
                            throw new TestException("Specified row was not found in the table:\n" + currentRowString + "\nChecked rows:\n" + searchTrace.TrimEnd(new char[] { '\n' }));
                        }
                    }
                    else {
                        if (isFound) {
                            throw new TestException("Specified row was found in the table:\n" + currentRowString);
                        }
                    }
                }
            }
            finally {
                // Runs whether the checks pass or throw.
                FreeResources();
            }
        }
    }
    public class CheckTableCommand : BaseTableCommand {
        protected override void OnExecuting() {
            int tableRowCount = adapter.GetTableRowCount(tableName);
            // With at most one parameter no rows are listed, so the table must be empty. Listed
            // rows require a non-empty table.
            if (Parameters.Count == 1 || Parameters.Count == 0)
                if (tableRowCount > 0)
                    throw new TestException("Table is not empty");
            if (tableRowCount == 0 && this.Parameters.Count > 1)
                throw new TestException("Table is empty");
        }
    }
    public class SelectRecordCommandCreator : CommandCreator {
        public override Command CreateCommand() {
            return new SelectRecordCommand();
        }
        public override string GetSignature() {
            return "SelectRecord";
        }
    }
    public class SelectRecordCommand : ExceptionableCommand {
        public SelectRecordCommand()
            : base() {
            HasMainParameter = true;
        }
        /// <summary>
        /// A trailing parameter named "Action" supplies the action name and is left out of the
        /// column/value pairs. Every other parameter's name is a column caption and its value the
        /// expected cell. Example: Name = Smith, Action = Open gives columns [Name], values [Smith]
        /// and action "Open". The main parameter is the table name, and with no parameters nothing
        /// is done.
        /// </summary>
        protected override void InternalExecute(IEasyTestCommand adapter) {
            if (Parameters.Count > 0) {
                Parameter actionParam = null;
                string actionName = string.Empty;
                if (Parameters[Parameters.Count - 1].Name == "Action") {
                    actionParam = Parameters[Parameters.Count - 1];
                    actionName = actionParam.Value;

                }
                ArrayList mainColumns = new ArrayList();
                ArrayList values = new ArrayList();
                for (int i = 0; i <= Parameters.Count - (actionParam == null ? 1 : 2); i++) {
                    mainColumns.Add(Parameters[i].Name);
                    values.Add(Parameters[i].Value);
                }
                adapter.SelectRecord(Parameters.MainParameter.Value, (string[])mainColumns.ToArray(typeof(string)), (string[])values.ToArray(typeof(string)), actionName, true);
            }
        }
    }
    public class SelectRowsCommandCreator : CommandCreator {
        public override Command CreateCommand() {
            return new SelectRowsCommand();
        }
        public override string GetSignature() {
            return "SelectRows";
        }
    }
}
