/*
 * Declares the operations that script commands call on a running application: opening modules,
 * reading and setting fields, checking and running actions, reading messages, and reading or
 * changing tables by name, caption, row and column. TestExecutor passes an implementation to each
 * command that is not a CustomCommand.
 */
namespace DevExpress.EasyTest.Framework{
    public interface IEasyTestCommand {
		void OpenModule(string moduleName);
		bool IsFieldVisible(string fieldName);
		void SetFieldValue(string fieldName,string fieldValue);
		string GetFieldValue(string fieldName);
		string GetHint(string actionName);
		bool IsActionVisible(string tableName, string actionName);
		bool IsActionAvailable(string tableName,string actionName);
		void DoAction(string actionName,string parameter);
		void SelectRecord(string tableName,string[] columnCaption,string[] cellValue,string actionName,bool execDefaultAction);
		void FillRecord(string tableName,string columnCaptionIdentify,string cellValueIdentify,string columnCaptionModify,string cellValueModify);
		string GetMessageText();
		bool IsTableExists(string tableName);		
        int GetColumnIndex(string tableName, string columnName);
		string[] GetColumnCaptions(string tableName);
		int GetTableRowCount(string tableName);
		string GetCellValue(string tableName,int row,int column);
    }
}
