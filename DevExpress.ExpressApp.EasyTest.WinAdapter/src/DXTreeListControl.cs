/*
 * Adapts an XtraTreeList to the same grid and table interfaces as the grid adapter. Rows are
 * addressed by visible node index and columns by index. Public methods run their handlers on the
 * tree list's thread through Invoke. Focusing a cell sets FocusedColumn and FocusedNode, and a
 * double-click is raised by calling the control's non-public OnDoubleClick with a two-click
 * left-button event at the focused cell's bounds. Row counting expands every node and then counts
 * all nodes. ClearSelection and ShowPopup do nothing, and GetCellControl returns null.
 */
using System;
using System.Reflection;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using DevExpress.XtraEditors.Controls;
using DevExpress.EasyTest.Framework;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.ViewInfo;
namespace DevExpress.ExpressApp.EasyTest.WinAdapter
{
	public class DXTreeListControl : BaseWinControl, IGridControl, ITableControl
	{
		private TreeList dxTreeList;
		public DXTreeListControl(object control) : base(control)
		{
			dxTreeList = (TreeList)control;
		}
		private void RaiseDoubleClick()
		{
			Type type = dxTreeList.GetType();
			MethodInfo mi = type.GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance);
			// The bounds come from the focused node's row info, at the focused column's visible
			// index, so focus must already be set; DoubleClick calls SelectCell first for this
			// reason.
			Rectangle bounds = ((CellInfo)dxTreeList.ViewInfo.RowsInfo[dxTreeList.FocusedNode].Cells[dxTreeList.FocusedColumn.VisibleIndex]).Bounds;
			mi.Invoke(dxTreeList, new object[] { new MouseEventArgs(MouseButtons.Left, 2, bounds.X, bounds.Y, 0) });
		}
		private void PrepareTreeList()
		{
			dxTreeList.Focus();
			dxTreeList.ExpandAll();
		}
		private void DoubleClick(int row, int column)
		{
			SelectCell(row, column);
			RaiseDoubleClick();
		}
		private void SelectRowHandler(int row)
		{
			// Row numbers are positions among the nodes currently visible, so children of
			// collapsed nodes are not counted.
			dxTreeList.FocusedNode = dxTreeList.GetNodeByVisibleIndex(row);
		}
		private string GetRowCellDisplayText(int row, int column)
		{
            // Convert.ToString turns a null cell value into an empty string.
            return Convert.ToString(dxTreeList.GetNodeByVisibleIndex(row).GetValue(column));
		}
		private void SelectCell(int row, int column)
		{
			dxTreeList.FocusedColumn = dxTreeList.Columns[column];
			dxTreeList.FocusedNode = dxTreeList.GetNodeByVisibleIndex(row);
		}
		private void SetCellTextHandler(int row, int column, string text)
		{
            // The column number is passed straight to SetValue; GetColumnIndex returns the
            // column's AbsoluteIndex for use here.
            dxTreeList.GetNodeByVisibleIndex(row).SetValue(column, text);
		}
		public void SetFocusToCell(int row, int column)
		{
			dxTreeList.Invoke(new InvokePerformClick(SelectCell), new object[] { row, column });
		}
		public void DoubleClickToCell(int row, int column)
		{
			dxTreeList.Invoke(new InvokePerformClick(DoubleClick), new object[] { row, column });
		}
		public System.Windows.Forms.Control GetWrappedControl()
		{
			return dxTreeList;
		}
		public string GetCellValue(int row, int column)
		{
			return (string)dxTreeList.Invoke(new InvokeGetRowCellDisplayText(GetRowCellDisplayText), new object[] { row, column });
		}
		public void SetCellValue(int row, int column, string text)
		{
			dxTreeList.Invoke(new InvokeSetCellText(SetCellTextHandler), new object[] { row, column, text });
		}
		public void SelectRow(int row)
		{
			dxTreeList.Invoke(new InvokeSelectRow(SelectRowHandler), new object[] { row });
		}
		public void ClearSelection()
		{
		}
		public BaseControl GetCellControl(int row, int column)
		{
			return null;
		}
		public int GetColumnIndex(string columnCaption)
		{
            foreach (TreeListColumn column in dxTreeList.Columns)
			{
				if (column.Caption == columnCaption)
				{
					// The AbsoluteIndex is returned rather than the position in the loop, which is
					// the index that GetValue and SetValue take.
					return column.AbsoluteIndex;
				}
			}
			return -1;
		}
		public string[] GetColumnsCaptions()
		{
		    ArrayList captions = new ArrayList();
            foreach (TreeListColumn column in dxTreeList.Columns)
            {
				// Each caption is wrapped in single quotes, as in the grid adapter.
				captions.Add("'"+column.Caption+"'");
            }
			return (string[])captions.ToArray(typeof(string));
		}
		public int GetTableRowCount()
		{
			return (int)dxTreeList.Invoke(new Func<int>(delegate
			{
				// Every node is expanded first, and the full-count operation then walks all nodes
				// through the iterator, including nested ones.
				dxTreeList.ExpandAll();
				TreeListOperationFullCount op = new TreeListOperationFullCount(dxTreeList.Nodes);
				dxTreeList.NodesIterator.DoOperation(op);
				return op.Count;
			}));
		}
		public void ShowPopup()
		{
		}
	}
}
