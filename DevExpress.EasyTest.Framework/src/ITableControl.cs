/*
 * Describes a grid that is read and edited by row and column index: captions, cell values and row
 * selection.
 */
using System.Windows.Forms;

namespace DevExpress.EasyTest.Framework{
	public interface ITableControl {
		int GetColumnIndex(string columnCaption);
		int GetTableRowCount();
		BaseControl GetCellControl(int row,int column);
		string GetCellValue(int row,int column);
		string[] GetColumnsCaptions();
		void SetCellValue(int row,int column,string text);
		void SelectRow(int row);
        void ClearSelection();
	}
}
