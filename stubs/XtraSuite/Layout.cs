// Stand-in for the control suite's layout, tab, nav bar and vertical grid controls (DevExpress.XtraLayout, XtraTab, XtraNavBar, XtraVerticalGrid): Windows Forms controls that keep their groups, pages, links, rows, selection and the in-place editor of the focused row.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Container;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid.Rows;

namespace DevExpress.XtraLayout {
    public class BaseLayoutItem {
        public string Text { get; set; }
        public LayoutControl Owner { get; internal set; }
    }
    public class BaseItemCollection : List<BaseLayoutItem> { }
    public class LayoutGroup : BaseLayoutItem {
        public LayoutGroup() { Items = new BaseItemCollection(); }
        public BaseItemCollection Items { get; private set; }
        public TabbedGroup ParentTabbedGroup { get; internal set; }
    }
    public class LayoutControlGroup : LayoutGroup { }
    /// <summary>
    /// Groups shown as tabs, one of them selected.
    /// </summary>
    public class TabbedGroup : BaseLayoutItem {
        private LayoutGroup selectedTabPage;
        public TabbedGroup() { TabPages = new List<LayoutGroup>(); }
        public List<LayoutGroup> TabPages { get; private set; }
        public event EventHandler SelectedPageChanged;
        public LayoutGroup SelectedTabPage {
            get { return selectedTabPage; }
            set {
                selectedTabPage = value;
                if(SelectedPageChanged != null) SelectedPageChanged(this, EventArgs.Empty);
                if(Owner != null) Owner.Invalidate();
            }
        }
        public LayoutControlGroup AddTabPage(string text) {
            LayoutControlGroup page = new LayoutControlGroup { Text = text, Owner = Owner, ParentTabbedGroup = this };
            TabPages.Add(page);
            if(selectedTabPage == null) selectedTabPage = page;
            return page;
        }
    }
    public class LayoutControl : Control {
        public LayoutControl() { Items = new BaseItemCollection(); }
        public BaseItemCollection Items { get; private set; }
        public TabbedGroup AddTabbedGroup() {
            TabbedGroup group = new TabbedGroup { Owner = this };
            Items.Add(group);
            return group;
        }
        protected override void OnPaint(PaintEventArgs e) {
            e.Graphics.Clear(SystemColors.Control);
            int x = 2;
            foreach(BaseLayoutItem item in Items) {
                TabbedGroup group = item as TabbedGroup;
                if(group == null) continue;
                foreach(LayoutGroup page in group.TabPages) {
                    Rectangle tab = new Rectangle(x, 2, TextRenderer.MeasureText(page.Text, Font).Width + 12, 20);
                    ControlPaint.DrawButton(e.Graphics, tab, page == group.SelectedTabPage ? ButtonState.Pushed : ButtonState.Normal);
                    TextRenderer.DrawText(e.Graphics, page.Text, Font, tab, SystemColors.ControlText);
                    x = tab.Right + 2;
                }
            }
        }
    }
}
namespace DevExpress.XtraTab {
    public class XtraTabPage : TabPage { }
    public class XtraTabControl : TabControl {
        public XtraTabPage SelectedTabPage {
            get { return SelectedTab as XtraTabPage; }
            set { SelectedTab = value; }
        }
    }
}
namespace DevExpress.XtraNavBar {
    public class NavBarItem {
        public NavBarItem(string caption) {
            Caption = caption;
            Enabled = true;
        }
        public string Caption { get; set; }
        public bool Enabled { get; set; }
        public event NavBarLinkEventHandler LinkClicked;
        internal void RaiseLinkClicked(NavBarItemLink link) {
            if(LinkClicked != null) LinkClicked(this, new NavBarLinkEventArgs(link));
        }
    }
    public class NavBarItemLink {
        internal NavBarItemLink(NavBarItem item, NavBarControl navBar) {
            Item = item;
            NavBar = navBar;
        }
        public NavBarItem Item { get; private set; }
        public NavBarControl NavBar { get; private set; }
        public string Caption { get { return Item.Caption; } }
        public bool Enabled { get { return Item.Enabled; } }
    }
    public class NavBarLinkEventArgs : EventArgs {
        public NavBarLinkEventArgs(NavBarItemLink link) { Link = link; }
        public NavBarItemLink Link { get; private set; }
    }
    public delegate void NavBarLinkEventHandler(object sender, NavBarLinkEventArgs e);
    public class NavBarItemLinkCollection : Collection<NavBarItemLink> {
        private NavBarGroup group;
        internal NavBarItemLinkCollection(NavBarGroup group) { this.group = group; }
        public NavBarItemLink Add(NavBarItem item) {
            NavBarItemLink link = new NavBarItemLink(item, group.NavBar);
            Add(link);
            return link;
        }
    }
    public class NavBarGroup {
        public NavBarGroup(string caption) {
            Caption = caption;
            ItemLinks = new NavBarItemLinkCollection(this);
        }
        public string Caption { get; set; }
        public NavBarControl NavBar { get; internal set; }
        public NavBarItemLinkCollection ItemLinks { get; private set; }
    }
    public class NavBarGroupCollection : Collection<NavBarGroup> {
        private NavBarControl navBar;
        internal NavBarGroupCollection(NavBarControl navBar) { this.navBar = navBar; }
        protected override void InsertItem(int index, NavBarGroup group) {
            group.NavBar = navBar;
            base.InsertItem(index, group);
        }
    }
    /// <summary>
    /// Groups of links, drawn one under the other; clicking a link raises LinkClicked.
    /// </summary>
    public class NavBarControl : Control {
        public NavBarControl() { Groups = new NavBarGroupCollection(this); }
        public NavBarGroupCollection Groups { get; private set; }
        public event NavBarLinkEventHandler LinkClicked;
        protected virtual void RaiseLinkClicked(NavBarItemLink link) {
            link.Item.RaiseLinkClicked(link);
            if(LinkClicked != null) LinkClicked(this, new NavBarLinkEventArgs(link));
        }
        private IEnumerable<KeyValuePair<Rectangle, object>> Layout() {
            int y = 2;
            foreach(NavBarGroup group in Groups) {
                yield return new KeyValuePair<Rectangle, object>(new Rectangle(2, y, Width - 4, 20), group);
                y += 22;
                foreach(NavBarItemLink link in group.ItemLinks) {
                    yield return new KeyValuePair<Rectangle, object>(new Rectangle(14, y, Width - 16, 20), link);
                    y += 20;
                }
            }
        }
        protected override void OnMouseClick(MouseEventArgs e) {
            base.OnMouseClick(e);
            foreach(KeyValuePair<Rectangle, object> item in Layout()) {
                NavBarItemLink link = item.Value as NavBarItemLink;
                if(link != null && link.Enabled && item.Key.Contains(e.Location)) RaiseLinkClicked(link);
            }
        }
        protected override void OnPaint(PaintEventArgs e) {
            e.Graphics.Clear(SystemColors.Window);
            foreach(KeyValuePair<Rectangle, object> item in Layout()) {
                NavBarGroup group = item.Value as NavBarGroup;
                if(group != null) ControlPaint.DrawButton(e.Graphics, item.Key, ButtonState.Normal);
                NavBarItemLink link = item.Value as NavBarItemLink;
                TextRenderer.DrawText(e.Graphics, group != null ? group.Caption : link.Caption, Font, item.Key,
                    link != null && !link.Enabled ? SystemColors.GrayText : SystemColors.ControlText, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
            }
        }
    }
}
namespace DevExpress.XtraVerticalGrid.Rows {
    public class RowProperties {
        public string Caption { get; set; }
        public object Value { get; set; }
        public RepositoryItem RowEdit { get; set; }
    }
    public class BaseRow {
        public BaseRow() { Properties = new RowProperties(); }
        public RowProperties Properties { get; private set; }
    }
    public class EditorRow : BaseRow { }
}
namespace DevExpress.XtraVerticalGrid {
    /// <summary>
    /// Rows of captions and values; ShowEditor edits the focused row's value in place.
    /// </summary>
    public class VGridControl : EditorContainer {
        public const int RowHeight = 22, CaptionWidth = 110;
        public VGridControl() { Rows = new List<BaseRow>(); }
        public List<BaseRow> Rows { get; private set; }
        public BaseRow FocusedRow { get; set; }
        public BaseEdit ActiveEditor { get; private set; }
        public void ShowEditor() {
            CloseEditor();
            if(FocusedRow == null) return;
            BaseRow row = FocusedRow;
            BaseEdit editor = (row.Properties.RowEdit ?? new RepositoryItemTextEdit()).CreateEditor();
            editor.EditValue = row.Properties.Value;
            editor.EditValueChanged += delegate { row.Properties.Value = editor.EditValue; };
            editor.Bounds = new Rectangle(CaptionWidth, Rows.IndexOf(row) * RowHeight, Width - CaptionWidth, RowHeight);
            Controls.Add(editor);
            ActiveEditor = editor;
        }
        public void CloseEditor() {
            if(ActiveEditor == null) return;
            Controls.Remove(ActiveEditor);
            ActiveEditor.Dispose();
            ActiveEditor = null;
            Invalidate();
        }
        protected override void OnPaint(PaintEventArgs e) {
            e.Graphics.Clear(SystemColors.Window);
            for(int i = 0; i < Rows.Count; i++) {
                RowProperties row = Rows[i].Properties;
                TextRenderer.DrawText(e.Graphics, row.Caption, Font, new Rectangle(0, i * RowHeight, CaptionWidth, RowHeight), SystemColors.ControlText, TextFormatFlags.Left);
                TextRenderer.DrawText(e.Graphics, (row.RowEdit ?? new RepositoryItem()).GetDisplayText(row.Value), Font,
                    new Rectangle(CaptionWidth, i * RowHeight, Width - CaptionWidth, RowHeight), SystemColors.WindowText, TextFormatFlags.Left);
            }
        }
    }
}
