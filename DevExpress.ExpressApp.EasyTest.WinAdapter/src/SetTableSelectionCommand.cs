/*
 * Test command that selects the listed table rows. OnExecuting creates a table control wrapper for
 * the table named by the main parameter and clears its selection. Each processed row is then added
 * to that selection. FreeResources drops the wrapper.
 */
using DevExpress.EasyTest.Framework;
using System.Collections;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.ExpressApp.EasyTest.WinAdapter {
	public class SetTableSelectionCommand : BaseTableCommand {
		private ITableControl tableControl;
		protected override void OnExecuting() {
			tableControl = ((WinEasyTestCommandAdapter)adapter).CreateControl(testTagTypes.Table, Parameters.MainParameter.Value) as ITableControl;
			tableControl.ClearSelection();
		}
		protected override void FreeResources() {
			tableControl = null;
		}
		protected override bool ProcessRow(ArrayList columnIndexes, string[] cellValues, int rowNumber) {
			tableControl.SelectRow(rowNumber);
			// Always returns true, so a row reached here never counts as a failure.
			return true;
		}
		public SetTableSelectionCommand(ParameterList parameters) {
			foreach (Parameter par in parameters) {
				Parameters.Add(par);
			}
			Parameters.MainParameter = parameters.MainParameter;
            Parameters.ExtraParameter = parameters.ExtraParameter;
		}

		private delegate void InvokeNoParams();
	}
}
