// Stand-in for the control suite's grid (DevExpress.XtraGrid): a Windows Forms control whose view holds columns, rows of its data source, groups, selection and focus, and gives cell bounds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Container;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid {
    public class GridControl : EditorContainer {
        private object dataSource;
        private GridView mainView;
        public GridControl() {
            mainView = new GridView(this);
            Size = new Size(400, 200);
        }
        public BaseView MainView { get { return mainView; } }
        public BaseView DefaultView { get { return mainView; } }
        /// <summary>
        /// A list of objects, one per row; the columns read their FieldName properties.
        /// </summary>
        public object DataSource {
            get { return dataSource; }
            set { dataSource = value; Invalidate(); }
        }
        protected override void OnMouseDown(MouseEventArgs e) {
            base.OnMouseDown(e);
            mainView.OnGridMouseDown(e);
        }
        protected override void OnPaint(PaintEventArgs e) {
            base.OnPaint(e);
            mainView.Draw(e.Graphics);
        }
    }
}
namespace DevExpress.XtraGrid.Columns {
    public class GridColumn {
        public GridColumn() { GroupIndex = -1; }
        public string Caption { get; set; }
        public string FieldName { get; set; }
        public int GroupIndex { get; set; }
        public int AbsoluteIndex { get; internal set; }
    }
    public class GridColumnCollection : IEnumerable<GridColumn> {
        private List<GridColumn> columns = new List<GridColumn>();
        public GridColumn this[int index] { get { return columns[index]; } }
        public int Count { get { return columns.Count; } }
        public GridColumn AddField(string fieldName) {
            GridColumn column = new GridColumn { FieldName = fieldName, Caption = fieldName, AbsoluteIndex = columns.Count };
            columns.Add(column);
            return column;
        }
        public IEnumerator<GridColumn> GetEnumerator() { return columns.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return columns.GetEnumerator(); }
    }
}
namespace DevExpress.XtraGrid.Views.Base {
    public abstract class BaseView {
        public GridControl GridControl { get; protected set; }
    }
}
namespace DevExpress.XtraGrid.Views.Grid.ViewInfo {
    public class GridCellInfo {
        public Rectangle Bounds { get; internal set; }
    }
    /// <summary>
    /// Where the view draws: a header line, then one line a row.
    /// </summary>
    public class GridViewInfo {
        public const int RowHeight = 20, ColumnWidth = 110;
        private GridView view;
        public GridViewInfo(GridView view) { this.view = view; }
        public GridCellInfo GetGridCellInfo(int rowHandle, int absoluteIndex) {
            if(rowHandle < 0 || rowHandle >= view.DataRowCount || absoluteIndex < 0 || absoluteIndex >= view.Columns.Count) return null;
            return new GridCellInfo { Bounds = new Rectangle(absoluteIndex * ColumnWidth, (rowHandle + 1) * RowHeight, ColumnWidth, RowHeight) };
        }
    }
}
namespace DevExpress.XtraGrid.Views.Grid {
    public class GridView : BaseView {
        private GridColumnCollection columns = new GridColumnCollection();
        private List<int> selectedRows = new List<int>();
        private GridViewInfo fViewInfo;
        private int focusedRowHandle = -1;
        public event MouseEventHandler MouseDown;
        public event EventHandler FocusedRowChanged;
        public GridView(GridControl grid) {
            GridControl = grid;
            fViewInfo = new GridViewInfo(this);
        }
        public GridColumnCollection Columns { get { return columns; } }
        public GridColumn FocusedColumn { get; set; }
        private IList Rows { get { return GridControl.DataSource as IList ?? new object[0]; } }
        public int DataRowCount { get { return Rows.Count; } }
        public int FocusedRowHandle {
            get { return focusedRowHandle; }
            set {
                focusedRowHandle = value;
                if(FocusedRowChanged != null) FocusedRowChanged(this, EventArgs.Empty);
                GridControl.Invalidate();
            }
        }
        public object GetRow(int rowHandle) {
            return rowHandle >= 0 && rowHandle < Rows.Count ? Rows[rowHandle] : null;
        }
        private PropertyDescriptor GetProperty(int rowHandle, GridColumn column) {
            return TypeDescriptor.GetProperties(Rows[rowHandle])[column.FieldName];
        }
        public object GetRowCellValue(int rowHandle, GridColumn column) {
            return GetProperty(rowHandle, column).GetValue(Rows[rowHandle]);
        }
        /// <summary>
        /// A bool shows as a check box, so its display text is "Checked" or "Unchecked".
        /// </summary>
        public string GetRowCellDisplayText(int rowHandle, GridColumn column) {
            object value = GetRowCellValue(rowHandle, column);
            if(value is bool) return (bool)value ? "Checked" : "Unchecked";
            return value == null ? string.Empty : value.ToString();
        }
        public void SetRowCellValue(int rowHandle, GridColumn column, object value) {
            PropertyDescriptor property = GetProperty(rowHandle, column);
            if(value != null && !property.PropertyType.IsInstanceOfType(value)) {
                value = property.Converter.ConvertFrom(value);
            }
            property.SetValue(Rows[rowHandle], value);
            GridControl.Invalidate();
        }
        public void SelectRow(int rowHandle) {
            if(!selectedRows.Contains(rowHandle)) selectedRows.Add(rowHandle);
            GridControl.Invalidate();
        }
        public bool IsRowSelected(int rowHandle) { return selectedRows.Contains(rowHandle); }
        public int[] GetSelectedRows() { return selectedRows.ToArray(); }
        public void ClearSelection() {
            selectedRows.Clear();
            GridControl.Invalidate();
        }
        /// <summary>
        /// Rows are always shown, grouped or not, so there is nothing to expand.
        /// </summary>
        public void ExpandAllGroups() { }
        public void LayoutChanged() { GridControl.Invalidate(); }
        public void MakeRowVisible(int rowHandle, bool invalidate) {
            if(invalidate) GridControl.Invalidate();
        }
        protected virtual void RaiseMouseDown(MouseEventArgs e) {
            if(MouseDown != null) MouseDown(this, e);
        }
        internal void OnGridMouseDown(MouseEventArgs e) {
            int row = e.Y / GridViewInfo.RowHeight - 1;
            if(row >= 0 && row < DataRowCount) {
                ClearSelection();
                SelectRow(row);
                FocusedRowHandle = row;
            }
            RaiseMouseDown(e);
        }
        internal void Draw(Graphics graphics) {
            graphics.Clear(SystemColors.Window);
            foreach(GridColumn column in columns) {
                Rectangle header = new Rectangle(column.AbsoluteIndex * GridViewInfo.ColumnWidth, 0, GridViewInfo.ColumnWidth, GridViewInfo.RowHeight);
                ControlPaint.DrawButton(graphics, header, ButtonState.Normal);
                TextRenderer.DrawText(graphics, column.Caption, GridControl.Font, header, SystemColors.ControlText);
                for(int row = 0; row < DataRowCount; row++) {
                    Rectangle cell = fViewInfo.GetGridCellInfo(row, column.AbsoluteIndex).Bounds;
                    if(IsRowSelected(row)) graphics.FillRectangle(SystemBrushes.Highlight, cell);
                    graphics.DrawRectangle(SystemPens.ControlLight, cell);
                    TextRenderer.DrawText(graphics, GetRowCellDisplayText(row, column), GridControl.Font, cell,
                        IsRowSelected(row) ? SystemColors.HighlightText : SystemColors.WindowText, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
                }
            }
        }
    }
}
