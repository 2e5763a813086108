/*
 * Test command that checks table rows are selected. ProcessRow, overridden from BaseTableCommand,
 * looks up the grid named by the main parameter and asks its main GridView whether the given row
 * is selected.
 */
using System;
using DevExpress.EasyTest.Framework;
using System.Collections;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using System.Windows.Forms;

namespace DevExpress.ExpressApp.EasyTest.WinAdapter {
	public class CheckTableSelectionCommand : BaseTableCommand {
        public CheckTableSelectionCommand(ParameterList parameters) {
			foreach (Parameter par in parameters) {
				Parameters.Add(par);
			}
			Parameters.MainParameter = parameters.MainParameter;
            Parameters.ExtraParameter = parameters.ExtraParameter;
        }
        protected override bool ProcessRow(ArrayList columnIndexes, string[] cellValues, int rowNumber) {
            // The grid is looked up again on each call, and its main view is assumed to be a
            // GridView.
            GridControl grid = (GridControl)((WinEasyTestCommandAdapter)adapter).FindControl(testTagTypes.Table, Parameters.MainParameter.Value);
            bool result = ((GridView)grid.MainView).IsRowSelected(rowNumber);
            if (!result) { 
                string message = string.Empty;
                foreach (string value in cellValues) {
                    message +="\"" + value + "\", ";
                }
                // Only the trailing separator goes: values a and b give "a", "b", with the last
                // comma and space cut, since the closing quote stops the trim.
                message = message.TrimEnd(new char[] { ' ', ',' });
                throw new TestException(string.Format(@"The row [{0}] is not selected",
                    message));
            }
            return result;
        }
	}
}
