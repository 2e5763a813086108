/*
 * Adapts an XtraGrid GridControl and its default GridView to the test framework's grid and table
 * interfaces. Public methods that read or change cells, rows or selection run their handlers on
 * the grid's thread through Invoke. Each handler first calls PrepareGrid, which expands all groups
 * and recomputes the layout. Focusing a cell moves the mouse cursor to that cell's top-left corner
 * on screen, using bounds taken from the view's non-public view info. Double-click and popup
 * events are raised by calling non-public grid and view methods through reflection. Row numbers
 * act as row handles, and column numbers are positions in the view's Columns collection.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using System.Collections;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid;
using DevExpress.XtraEditors.Controls;
using DevExpress.EasyTest.Framework;

namespace DevExpress.ExpressApp.EasyTest.WinAdapter {
    public class DXGridControl : BaseWinControl, IGridControl, ITableControl {
        private const int WM_RBUTTONDOWN = 0x0204;
        private const int WM_RBUTTONUP = 0x0205;
        private GridControl dxGrid;
        private GridView gridView;
        public DXGridControl(object control) : base(control) {
            dxGrid = (GridControl)control;
            // The constructor requires the default view to be a GridView; the cast throws for any
            // other view type.
            gridView = (GridView)dxGrid.DefaultView;
        }
        private void PrepareGrid() {
            // All groups are expanded and the layout recomputed, so the view info and cell bounds
            // read afterwards match the expanded rows.
            gridView.ExpandAllGroups();
            gridView.LayoutChanged();
        }
        private void RaiseDoubleClick() {
            Type type = dxGrid.GetType();
            // The protected OnDoubleClick is called with EventArgs.Empty, so its handlers receive
            // no mouse position.
            MethodInfo mi = type.GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance);
            mi.Invoke(dxGrid, new object[] { EventArgs.Empty });
        }

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool SetCursorPos(int X, int Y);
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern int SendMessage(int hWnd, int Msg, int wParam, uint lParam);
        private void MouseClick(int hWnd, uint x, uint y) {
        }
        private void RaiseMouseDownClick() {
            Type type = gridView.GetType();
            MethodInfo mi = type.GetMethod("RaiseMouseDown", BindingFlags.NonPublic | BindingFlags.Instance);
            Point p = new Point(80, 80);
            p = gridView.GridControl.PointToScreen(p);
            // The raised event reports a single right-button press at client point (60, 70) of the
            // grid.
            MouseEventArgs args = new MouseEventArgs(MouseButtons.Right, 1, 60, 70, 0);
            mi.Invoke(gridView, new object[] { args });
        }
        private GridColumn GetFirstUnGroupedColumn(GridView view) {
            foreach (GridColumn col in view.Columns)
                if (col.GroupIndex < 0) return col;
            throw new AdapterOperationException(String.Format("It's impossible to find un grouped column in table {0}.", Name));
        }
        private Rectangle GetCellRect(GridView view, int rowHandle, GridColumn column) {
            Type type = view.GetType();
            // The view's current layout data is read from its non-public fViewInfo field.
            FieldInfo fi = type.GetField("fViewInfo", BindingFlags.NonPublic | BindingFlags.Instance);
            GridViewInfo viewInfo = fi.GetValue(view) as GridViewInfo;
            // For a grouped column, the bounds are taken from the first ungrouped column instead.
            if (column.GroupIndex >= 0)
                column = GetFirstUnGroupedColumn(view);
            GridCellInfo element = viewInfo.GetGridCellInfo(rowHandle, column.AbsoluteIndex);
            // There is no cell info when the cell is not part of the current view info, for
            // example a row that is not laid out on screen.
            if (element == null)
                throw new AdapterOperationException(String.Format("It's impossible to select invisible cell({0}, {1}) in table '{2}'", rowHandle, column.AbsoluteIndex, Name));
            return element.Bounds;
        }
        private void SelectCell(int row, int column) {
            PrepareGrid();
            dxGrid.Focus();
            // The selection is cleared first, so only the target row stays selected.
            // MakeRowVisible runs before GetCellRect so that the row has cell info to measure.
            gridView.ClearSelection();
            gridView.FocusedRowHandle = row;
            gridView.SelectRow(row);
            gridView.MakeRowVisible(row, true);
            gridView.FocusedColumn = gridView.Columns[column];          
            Rectangle rect = GetCellRect(gridView, row, gridView.Columns[column]);
            // The cell's top-left corner is converted from grid client coordinates to screen
            // coordinates; a cell at (10, 40) in a grid placed at screen (100, 200) puts the
            // cursor at (110, 240).
            Point p = new Point(rect.X, rect.Y);
            p = dxGrid.PointToScreen(p);
            SetCursorPos(p.X, p.Y);
        }
        private void DoubleClick(int row, int column) {
            PrepareGrid();
            SelectCell(row, column);
            RaiseDoubleClick();
        }
        public void ShowPopup() {
            dxGrid.Invoke(new BaseWinControl.InvokeNoParams(RaiseMouseDownClick));
        }
        private string GetRowCellDisplayText(int row, int column) {
            PrepareGrid();
            string displayText = gridView.GetRowCellDisplayText(row, gridView.Columns[column]);
            object cellValue = gridView.GetRowCellValue(row, gridView.Columns[column]);
            // For bool cells, an empty, "Checked" or "Unchecked" display text is replaced by the
            // value's ToString, so a checked cell reads "True".
            if (cellValue is bool) {
                if (String.IsNullOrEmpty(displayText) || displayText == "Checked" || displayText == "Unchecked") {
                    displayText = cellValue.ToString();
                }
            }
            return displayText;
        }
        private void SetCellTextHandler(int row, int column, string text) {
            PrepareGrid();
            // The text is passed as a string; any conversion to the column's type is left to the
            // grid.
            gridView.SetRowCellValue(row, gridView.Columns[column], text);
        }
        private void SelectRowHandler(int row) {
            PrepareGrid();
            gridView.SelectRow(row);
            gridView.FocusedRowHandle = row;
        }
        private void ClearSelectionHandler() {
            PrepareGrid();
            gridView.ClearSelection();
        }
        public string GetCellValue(int row, int column) {
            // Invoke blocks until the handler has run on the grid's thread, and its boxed result
            // is cast back to string.
            return (string)gridView.GridControl.Invoke(new InvokeGetRowCellDisplayText(GetRowCellDisplayText), new object[] { row, column });
        }
        public void SetCellValue(int row, int column, string text) {
            gridView.GridControl.Invoke(new InvokeSetCellText(SetCellTextHandler), new object[] { row, column, text });
        }
        public void SelectRow(int row) {
            gridView.GridControl.Invoke(new InvokeSelectRow(SelectRowHandler), new object[] { row });
        }
        public void ClearSelection() {
            gridView.GridControl.Invoke(new BaseWinControl.InvokeNoParams(ClearSelectionHandler));
        }
        public int GetTableRowCount() {
            // The data row count is read directly, without Invoke or PrepareGrid.
            return gridView.DataRowCount;
        }
        public BaseControl GetCellControl(int row, int column) {
            return null;
        }
        public int GetColumnIndex(string columnCaption) {
            // n is the column's position in Columns, the same index that Columns[column] uses
            // elsewhere. The first exact caption match wins, and -1 means no column matched.
            int n = 0;
            foreach (GridColumn column in gridView.Columns) {
                if (column.Caption == columnCaption) {
                    return n;
                }
                n++;
            }
            return -1;
        }
        public string[] GetColumnsCaptions() {
            ArrayList captions = new ArrayList();
            foreach (GridColumn column in gridView.Columns) {
                // Each caption is wrapped in single quotes, so a column captioned Name yields
                // 'Name'.
                captions.Add("'"+column.Caption+"'");
            }
            return (string[])captions.ToArray(typeof(string));
        }
        public void DoubleClickToCell(int row, int column) {
            dxGrid.Invoke(new InvokePerformClick(DoubleClick), new object[] { row, column });
        }
        public void SetFocusToCell(int row, int column) {
            dxGrid.Invoke(new InvokePerformClick(SelectCell), new object[] { row, column });
        }
        public System.Windows.Forms.Control GetWrappedControl() {
            return dxGrid;
        }
    }
}
