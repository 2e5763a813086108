/*
 * Declares what a grid wrapper must offer: focusing or double-clicking a cell given by row and
 * column index, and exposing its underlying WinForms control.
 */
using System.Windows.Forms;
using DevExpress.EasyTest.Framework;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
namespace DevExpress.ExpressApp.EasyTest.WinAdapter {
    public interface IGridControl {
        void SetFocusToCell(int row, int column);
        void DoubleClickToCell(int row, int column);
        Control GetWrappedControl();
    }
}
