// Stand-in for the control suite's tree list (DevExpress.XtraTreeList): a Windows Forms control holding nodes of values under columns, their focus, expansion and cell bounds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Container;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using DevExpress.XtraTreeList.ViewInfo;

namespace DevExpress.XtraTreeList {
    public class TreeList : EditorContainer {
        private TreeListColumnCollection columns = new TreeListColumnCollection();
        private TreeListNodes nodes = new TreeListNodes();
        private TreeListNode focusedNode;
        public TreeList() {
            ViewInfo = new TreeListViewInfo(this);
            NodesIterator = new TreeListNodesIterator(this);
            Size = new Size(400, 200);
        }
        public TreeListColumnCollection Columns { get { return columns; } }
        public TreeListNodes Nodes { get { return nodes; } }
        public TreeListViewInfo ViewInfo { get; private set; }
        public TreeListNodesIterator NodesIterator { get; private set; }
        public TreeListColumn FocusedColumn { get; set; }
        public TreeListNode FocusedNode {
            get { return focusedNode; }
            set { focusedNode = value; Invalidate(); }
        }
        public TreeListNode AppendNode(object[] values, TreeListNode parentNode) {
            TreeListNode node = new TreeListNode(values);
            (parentNode == null ? nodes : parentNode.Nodes).Add(node);
            Invalidate();
            return node;
        }
        public void ExpandAll() {
            NodesIterator.DoOperation(new ExpandOperation(), nodes);
            Invalidate();
        }
        /// <summary>
        /// The nodes in the order they are shown: each expanded node is followed by its children.
        /// </summary>
        internal List<TreeListNode> VisibleNodes() {
            List<TreeListNode> result = new List<TreeListNode>();
            AddVisible(nodes, result);
            return result;
        }
        private static void AddVisible(TreeListNodes nodes, List<TreeListNode> result) {
            foreach(TreeListNode node in nodes) {
                result.Add(node);
                if(node.Expanded) AddVisible(node.Nodes, result);
            }
        }
        public TreeListNode GetNodeByVisibleIndex(int index) {
            List<TreeListNode> visible = VisibleNodes();
            return index >= 0 && index < visible.Count ? visible[index] : null;
        }
        class ExpandOperation : TreeListOperation {
            public override void Execute(TreeListNode node) { node.Expanded = true; }
        }
        protected override void OnPaint(PaintEventArgs e) {
            base.OnPaint(e);
            e.Graphics.Clear(SystemColors.Window);
            foreach(TreeListNode node in VisibleNodes()) {
                RowInfo row = ViewInfo.RowsInfo[node];
                if(node == focusedNode) e.Graphics.FillRectangle(SystemBrushes.Highlight, row.Bounds);
                foreach(CellInfo cell in row.Cells) {
                    TextRenderer.DrawText(e.Graphics, Convert.ToString(node.GetValue(cell.Column.AbsoluteIndex)), Font, cell.Bounds,
                        node == focusedNode ? SystemColors.HighlightText : SystemColors.WindowText, TextFormatFlags.Left);
                }
            }
        }
    }
}
namespace DevExpress.XtraTreeList.Columns {
    public class TreeListColumn {
        public string Caption { get; set; }
        public int AbsoluteIndex { get; internal set; }
        public int VisibleIndex { get { return AbsoluteIndex; } }
    }
    public class TreeListColumnCollection : IEnumerable<TreeListColumn> {
        private List<TreeListColumn> columns = new List<TreeListColumn>();
        public TreeListColumn this[int index] { get { return columns[index]; } }
        public int Count { get { return columns.Count; } }
        public TreeListColumn Add(string caption) {
            TreeListColumn column = new TreeListColumn { Caption = caption, AbsoluteIndex = columns.Count };
            columns.Add(column);
            return column;
        }
        public IEnumerator<TreeListColumn> GetEnumerator() { return columns.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return columns.GetEnumerator(); }
    }
}
namespace DevExpress.XtraTreeList.Nodes {
    public class TreeListNode {
        private object[] values;
        public TreeListNode(object[] values) {
            this.values = values;
            Nodes = new TreeListNodes();
        }
        public TreeListNodes Nodes { get; private set; }
        public bool Expanded { get; set; }
        public object GetValue(int columnIndex) { return columnIndex < values.Length ? values[columnIndex] : null; }
        public void SetValue(int columnIndex, object value) {
            if(columnIndex >= values.Length) Array.Resize(ref values, columnIndex + 1);
            values[columnIndex] = value;
        }
    }
    public class TreeListNodes : List<TreeListNode> { }
}
namespace DevExpress.XtraTreeList.Nodes.Operations {
    public abstract class TreeListOperation {
        public abstract void Execute(TreeListNode node);
    }
    public class TreeListOperationFullCount : TreeListOperation {
        public TreeListOperationFullCount(TreeListNodes nodes) { }
        public int Count { get; private set; }
        public override void Execute(TreeListNode node) { Count++; }
    }
    /// <summary>
    /// Runs an operation on every node, parents before their children.
    /// </summary>
    public class TreeListNodesIterator {
        internal void DoOperation(TreeListOperation operation, TreeListNodes nodes) {
            foreach(TreeListNode node in nodes) {
                operation.Execute(node);
                DoOperation(operation, node.Nodes);
            }
        }
        private TreeList treeList;
        internal TreeListNodesIterator(TreeList treeList) { this.treeList = treeList; }
        public void DoOperation(TreeListOperation operation) { DoOperation(operation, treeList.Nodes); }
    }
}
namespace DevExpress.XtraTreeList.ViewInfo {
    public class CellInfo {
        public TreeListColumn Column { get; internal set; }
        public Rectangle Bounds { get; internal set; }
    }
    public class RowInfo {
        public Rectangle Bounds { get; internal set; }
        public List<CellInfo> Cells { get; private set; }
        internal RowInfo() { Cells = new List<CellInfo>(); }
    }
    public class RowInfoCollection {
        private TreeList treeList;
        internal RowInfoCollection(TreeList treeList) { this.treeList = treeList; }
        /// <summary>
        /// The row of a shown node: rows are 18 pixels high, columns 120 wide, a level indented by 16.
        /// </summary>
        public RowInfo this[TreeListNode node] {
            get {
                int index = treeList.VisibleNodes().IndexOf(node);
                if(index == -1) return null;
                RowInfo row = new RowInfo { Bounds = new Rectangle(0, index * 18, treeList.Width, 18) };
                foreach(TreeListColumn column in treeList.Columns) {
                    row.Cells.Add(new CellInfo { Column = column, Bounds = new Rectangle(column.VisibleIndex * 120, index * 18, 120, 18) });
                }
                return row;
            }
        }
    }
    public class TreeListViewInfo {
        internal TreeListViewInfo(TreeList treeList) { RowsInfo = new RowInfoCollection(treeList); }
        public RowInfoCollection RowsInfo { get; private set; }
    }
}
