using System;
using System.Collections;

namespace DevExpress.EasyTest.Framework {
    public class FillRecordCommandCreator : CommandCreator {
        public override Command CreateCommand() {
            return new FillRecordCommand();
        }
        public override string GetSignature() {
            return "FillRecord";
        }
    }
    /// <summary>
    /// The first parameter line names the column and value that identify the record; each
    /// following line is a column and the value it is set to.
    /// </summary>
    public class FillRecordCommand : ExceptionableCommand {
        public FillRecordCommand() {
            HasMainParameter = true;
        }
        protected override void InternalExecute(IEasyTestCommand adapter) {
            Parameter identify = Parameters[0];
            for(int i = 1; i < Parameters.Count; i++) {
                adapter.FillRecord(Parameters.MainParameter.Value, identify.Name, identify.Value, Parameters[i].Name, Parameters[i].Value);
            }
        }
    }
    public class HandleDialogCommandCreator : CommandCreator {
        public override Command CreateCommand() {
            return new HandleDialogCommand();
        }
        public override string GetSignature() {
            return "HandleDialog";
        }
    }
    /// <summary>
    /// "Message" checks the dialog's text; "Respond" presses the named button.
    /// </summary>
    public class HandleDialogCommand : ExceptionableCommand {
        protected override void InternalExecute(IEasyTestCommand adapter) {
            foreach(Parameter param in Parameters) {
                if(param.Name == "Respond") {
                    adapter.DoAction(param.Value, null);
                }
                else {
                    string compareRes = new MultiLineComparisionHelper().Compare("HandleDialog", param, adapter.GetMessageText(), "message text");
                    if(!String.IsNullOrEmpty(compareRes)) {
                        throw new TestException(compareRes, param.PositionInScript);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Clears the table's selection, then selects, for each Row line, the first row that matches it.
    /// </summary>
    public class SelectRowsCommand : BaseTableCommand {
        protected override void OnExecuting() {
            ((BaseEasyTestCommandAdapter)adapter).ClearSelection(tableName);
        }
        protected override bool ProcessRow(ArrayList columnIndexes, string[] cellValues, int rowNumber) {
            ((BaseEasyTestCommandAdapter)adapter).SelectRow(tableName, rowNumber);
            return true;
        }
    }
}
