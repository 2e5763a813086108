/*
 * Declares the delegate signatures for grid operations addressed by row and column index: reading
 * display text, clicking, selecting a row and setting cell text.
 */
using DevExpress.EasyTest.Framework;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
namespace DevExpress.ExpressApp.EasyTest.WinAdapter {
    public delegate string InvokeGetRowCellDisplayText(int row, int column);
    public delegate void InvokePerformClick(int row, int column);
    public delegate void InvokeSelectRow(int row);
    public delegate void InvokeSetCellText(int row, int column, string text);
}
