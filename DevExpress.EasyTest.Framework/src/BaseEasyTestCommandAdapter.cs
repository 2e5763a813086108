/*
 * Implements the script-facing command surface over an abstract control lookup. Each public method
 * resolves a control by kind and name through CreateControl or IsControlExists, which subclasses
 * supply, and then reads or drives that control. Table operations cast the resolved control to
 * ITableControl and delegate to it. SelectRecord searches the table column by column, selects
 * matching rows and can then run an action through ExecuteActionInTable. Failures that a script
 * can expect are raised as AdapterOperationException, which ExceptionableCommand.Execute turns
 * into a script error or, for '!' commands, into success.
 */
using System;

namespace DevExpress.EasyTest.Framework {
    public abstract class BaseEasyTestCommandAdapter : MarshalByRefObject, IEasyTestCommand {
		/// <summary>
		/// Returns the name unchanged, and every table lookup in this class passes its name through
		/// here.
		/// </summary>
		private string GetTableName(string tableName) {
			return tableName;
		}
        protected abstract bool IsActionVisibleInTable(string tableName, string actionName);
        protected abstract bool IsActionAvailableInTable(string tableName, string actionName);
		protected abstract void ExecuteActionInTable(ITableControl table, int rowIndex, int colIndex, string actionName);
        /// <summary>
        /// A null or disabled control raises AdapterOperationException with the caller's message,
        /// so a missing target and a disabled target fail in the same way. Otherwise the control
        /// acts on parameterValue.
        /// </summary>
        protected virtual void ExceptionableAct(BaseControl control, string parameterValue, string message) {
            if (control != null && control.Enabled) {
                control.Act(parameterValue);
            }
            else {
                throw new AdapterOperationException(message);
            }
        }
        #region IEasyTestCommand Members

        public virtual bool IsFieldVisible(string fieldName) {
            return IsControlExists(testTagTypes.Field, fieldName);
        }
        /// <summary>
        /// A disabled field raises AdapterOperationException naming the field, so no text is
        /// written to it.
        /// </summary>
        public virtual void SetFieldValue(string fieldName, string fieldValue) {
            BaseControl control = this.CreateControl(testTagTypes.Field, fieldName);
			if (control.Enabled) {
				control.Text = fieldValue;
			}
			else {
				throw new AdapterOperationException(string.Format("It is impossible to set field value. Control '{0}' is disabled", fieldName));
			}
        }
        public virtual void OpenModule(string moduleName) {
            throw new EasyTestException("Command not supported: Use *Action Open Module(modulr name) instead");
        }
        public virtual void DoAction(string actionName, string parameter) {
            BaseControl control = CreateControl(testTagTypes.Action, actionName);
			// Example: action "Save" with parameter "x" gives "It is impossible to perform
			// operation: 'Save' parameter value: 'x'". With an empty parameter only the first part
			// is used.
			string message = "It is impossible to perform operation: '" + actionName + "'";
			if (!string.IsNullOrEmpty(parameter)) {
				message += string.Format(" parameter value: '{0}'", parameter);
			}
            ExceptionableAct(control, parameter, message);
        }
        /// <summary>
        /// Each caption pairs with the value at the same position in cellValues. For each pair, the
        /// first row whose cell text equals the value exactly is selected. The search restarts at
        /// row 0 for the next pair, so different pairs may select different rows. The row and
        /// column handed to ExecuteActionInTable come from the last pair, and with no captions both
        /// stay -1.
        /// </summary>
        public virtual void SelectRecord(string tableName, string[] columnCaptions, string[] cellValues, string actionName, bool execDefaultAction) {
            ITableControl table = (ITableControl)CreateControl(testTagTypes.Table, GetTableName(tableName));
            table.ClearSelection();
            int selectedValueIndex = 0;
            int selectedRowIndex = -1;
            int selectedColumnIndex = -1;
            int tableRowCount = table.GetTableRowCount();
			// An empty table fails only when values are expected. With no values there is nothing
			// to look for.
			if (tableRowCount == 0 && cellValues.Length > 0) {
				string msg = String.IsNullOrEmpty(tableName) ? "The table is empty" : String.Format("The '{0}' table is empty", tableName);
				throw new AdapterOperationException(msg);
			}
			foreach (string caption in columnCaptions) {
                int columnIndex = table.GetColumnIndex(caption);
                if (columnIndex == -1) {
                    throw new AdapterOperationException(string.Format("The '{0}' column was not found. Checked columns: {1}", caption, table.GetColumnsCaptions()));
                }
                // Collects every checked cell for the error message, e.g. "'a','b'" once the
                // trailing comma is trimmed.
                string trace = "";
                string expectedValue = cellValues[selectedValueIndex];
                selectedValueIndex++;
                selectedRowIndex = -1;
                for (int rowindex = 0; rowindex < tableRowCount; rowindex++) {
                    string cellValue = table.GetCellValue(rowindex, columnIndex);
                    trace += "'" + cellValue + "',";
                    if (cellValue == expectedValue) {
                        table.SelectRow(rowindex);
                        selectedRowIndex = rowindex;
                        selectedColumnIndex = columnIndex;
                        break;
                    }
                }
                if (selectedRowIndex == -1) {
                    throw new AdapterOperationException(string.Format("The cell with the '{0}' value was not found. Checked values: {1}", 
						expectedValue, trace.TrimEnd(',')));
                }
            }
            if (execDefaultAction) {
				ExecuteActionInTable(table, selectedRowIndex, selectedColumnIndex, actionName);
            }
        }

        /// <summary>
        /// Returning null gives this remoted object an unlimited lease, so its proxy does not
        /// expire during a test run.
        /// </summary>
        public override object InitializeLifetimeService() {
            return null;
        }
        public string GetMessageText() {
            BaseControl message = CreateControl(testTagTypes.Message, "");
            return message.Text;
        }
        public bool IsTableExists(string tableName) {
            return IsControlExists(testTagTypes.Table, GetTableName(tableName));
        }
        /// <summary>
        /// Every row whose identify cell equals cellValueIdentify gets its modify cell set, not
        /// just the first match. If either column is missing, nothing changes and no error is
        /// raised. The row count is read again on each pass, and each write resolves the table
        /// again through SetCellValue.
        /// </summary>
        public void FillRecord(string tableName, string columnCaptionIdentify, string cellValueIdentify, string columnCaptionModify, string cellValueModify) {
            ITableControl table = (ITableControl)CreateControl(testTagTypes.Table, GetTableName(tableName));
            int identifyColumn = table.GetColumnIndex(columnCaptionIdentify);
            int modifyRow = -1;
            if (identifyColumn != -1) {
                modifyRow = 0;
                while (modifyRow < table.GetTableRowCount()) {
                    if (table.GetCellValue(modifyRow, identifyColumn) == cellValueIdentify) {
                        int i = table.GetColumnIndex(columnCaptionModify);
                        if (i != -1) {
                            SetCellValue(tableName, modifyRow, i, cellValueModify);
                        }
                    }
                    modifyRow++;
                }
            }
        }
        public string[] GetColumnCaptions(string tableName) {
            ITableControl table = (ITableControl)CreateControl(testTagTypes.Table, GetTableName(tableName));
            return table.GetColumnsCaptions();
        }
        public string GetHint(string actionName) {
            BaseControl action = CreateControl(testTagTypes.Action, actionName);
            return action.Hint;
        }
        public string GetFieldValue(string fieldName) {
            BaseControl field = CreateControl(testTagTypes.Field, fieldName);
            return field.Text;
        }
        /// <summary>
        /// A null or empty table name checks the action among all actions. Otherwise the subclass
        /// checks it inside that table.
        /// </summary>
        public bool IsActionVisible(string tableName, string actionName) {
            if (tableName != null && tableName != "") {
                return IsActionVisibleInTable(tableName, actionName);
            }
			else {
				return IsControlExists(testTagTypes.Action, actionName);
			}
        }
        public bool IsActionAvailable(string tableName, string actionName) {
            if (tableName != null && tableName != "") {
                return IsActionAvailableInTable(tableName, actionName);
            }
            else {
                // Existence is checked first, so a missing action yields false without being
                // resolved through CreateControl.
                if (IsControlExists(testTagTypes.Action, actionName)) {
                    BaseControl action = this.CreateControl(testTagTypes.Action, actionName);
                    return action.Enabled;
                }
                else
                    return false;
            }
        }
        #endregion

        #region ITableControl
        /// <summary>
        /// Each of these methods resolves the table control by name on every call, and no table
        /// object is kept between calls.
        /// </summary>
        public int GetTableRowCount(string tableName) {
            ITableControl table = (ITableControl)CreateControl(testTagTypes.Table, GetTableName(tableName));
            return table.GetTableRowCount();
        }
        public string GetCellValue(string tableName, int row, int column) {
            ITableControl table = (ITableControl)CreateControl(testTagTypes.Table, GetTableName(tableName));
            return table.GetCellValue(row, column);
        }
        public void SetCellValue(string tableName, int row, int column, string text) {
            ITableControl table = (ITableControl)CreateControl(testTagTypes.Table, GetTableName(tableName));
            table.SetCellValue(row, column, text);
        }
        public void SelectRow(string tableName, int row) {
            ITableControl table = (ITableControl)CreateControl(testTagTypes.Table, GetTableName(tableName));
            table.SelectRow(row);
        }
        public void ClearSelection(string tableName) {
            ITableControl table = (ITableControl)CreateControl(testTagTypes.Table, GetTableName(tableName));
            table.ClearSelection();
        }
        public int GetColumnIndex(string tableName, string columnName) {
            ITableControl table = (ITableControl)CreateControl(testTagTypes.Table, GetTableName(tableName));
            return table.GetColumnIndex(columnName);
        }
        #endregion

        public abstract bool IsControlExists(testTagTypes testTagType, string Name);
        public abstract BaseControl CreateControl(testTagTypes testTagType, string Name);
        
		public abstract void RunApplication(TestApplication testApplication);

		/// <summary>
		/// The mnemonic marker '&amp;' is dropped, while an escaped "&amp;&amp;" is kept by
		/// swapping it through a placeholder character. Text from the first " (" onward is then cut
		/// off. Example: "Save &amp;&amp; &amp;Close (Ctrl+S)" becomes "Save &amp;&amp; Close".
		/// </summary>
		public static string GetDisplayCaption(string caption) {
			string result = caption.Replace("&&", "\x0001");
			result = result.Replace("&", "");
			result = result.Replace("\x0001", "&&");
			if (result.IndexOf(" (") != -1) {
				result = result.Substring(0, result.IndexOf(" ("));
			}
			return result;
		}
	}
}
