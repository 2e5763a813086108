// Stand-in for the control suite's bars (DevExpress.XtraBars): a bar manager whose bars are Windows Forms strips of item links, with hints, enabled and visible state, popup menus and the active editor of an edit link.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars.Controls;
using DevExpress.XtraBars.ViewInfo;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars.ViewInfo {
    public class BarSelectionInfo { }
}
namespace DevExpress.XtraBars.Controls {
    /// <summary>
    /// The strip that shows a bar's visible links, side by side.
    /// </summary>
    public class CustomLinksControl : Control {
        private Bar bar;
        public CustomLinksControl(Bar bar) {
            this.bar = bar;
            Dock = DockStyle.Top;
            Height = 26;
        }
        public void LayoutChanged() { Invalidate(); }
        public void UpdateViewInfo() { }
        public List<BarItemLink> GetVisibleLinks() {
            List<BarItemLink> links = new List<BarItemLink>();
            foreach(BarItemLink link in bar.ItemLinks) {
                if(link.Item.Visibility == BarItemVisibility.Always || link.Item.Visibility == BarItemVisibility.OnlyInRuntime) links.Add(link);
            }
            return links;
        }
        private int GetWidth(BarItemLink link) {
            return link is BarEditItemLink ? ((BarEditItem)link.Item).Width : TextRenderer.MeasureText(link.DisplayCaption, Font).Width + 16;
        }
        internal Rectangle GetLinkBounds(BarItemLink link) {
            int x = 2;
            foreach(BarItemLink visibleLink in GetVisibleLinks()) {
                if(visibleLink == link) return new Rectangle(x, 2, GetWidth(link), Height - 4);
                x += GetWidth(visibleLink) + 4;
            }
            return Rectangle.Empty;
        }
        protected override void OnMouseClick(MouseEventArgs e) {
            base.OnMouseClick(e);
            foreach(BarItemLink link in GetVisibleLinks()) {
                if(link.Enabled && GetLinkBounds(link).Contains(e.Location)) {
                    if(link is BarEditItemLink) ((BarEditItemLink)link).ShowEditor();
                    else link.Item.PerformClick(link);
                }
            }
        }
        protected override void OnPaint(PaintEventArgs e) {
            e.Graphics.Clear(SystemColors.Control);
            foreach(BarItemLink link in GetVisibleLinks()) {
                Rectangle bounds = GetLinkBounds(link);
                BarEditItem editItem = link.Item as BarEditItem;
                if(editItem != null) {
                    e.Graphics.FillRectangle(SystemBrushes.Window, bounds);
                    TextRenderer.DrawText(e.Graphics, editItem.Edit.GetDisplayText(editItem.EditValue), Font, bounds, SystemColors.WindowText, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
                }
                else {
                    TextRenderer.DrawText(e.Graphics, link.DisplayCaption, Font, bounds, link.Enabled ? SystemColors.ControlText : SystemColors.GrayText);
                }
            }
        }
    }
}
namespace DevExpress.XtraBars {
    public enum BarItemVisibility { Always, Never, OnlyInCustomizing, OnlyInRuntime }
    public class ItemClickEventArgs : EventArgs {
        public ItemClickEventArgs(BarItem item, BarItemLink link) { Item = item; Link = link; }
        public BarItem Item { get; private set; }
        public BarItemLink Link { get; private set; }
    }
    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);
    /// <summary>
    /// Holds the bars of a form, shown in a dock at its top, and the popup menus of its controls.
    /// </summary>
    public class BarManager : Component {
        private Control form;
        private BarDockControl dock;
        private List<Bar> bars = new List<Bar>();
        private Dictionary<Control, PopupMenu> popupMenus = new Dictionary<Control, PopupMenu>();
        public Control Form {
            get { return form; }
            set {
                form = value;
                dock = new BarDockControl(this);
                form.Controls.Add(dock);
                foreach(Bar bar in bars) dock.Controls.Add(bar.BarControl);
            }
        }
        public List<Bar> Bars { get { return bars; } }
        public BaseEdit ActiveEditor { get; internal set; }
        public BarEditItemLink ActiveEditItemLink { get; internal set; }
        internal BarSelectionInfo SelectionInfo { get; } = new BarSelectionInfo();
        internal void AddBar(Bar bar) {
            bars.Add(bar);
            if(dock != null) {
                dock.Controls.Add(bar.BarControl);
                dock.Height = bars.Count * bar.BarControl.Height;
            }
        }
        public void SetPopupContextMenu(Control control, PopupMenu menu) { popupMenus[control] = menu; }
        public PopupMenu GetPopupContextMenu(Control control) {
            PopupMenu menu;
            return popupMenus.TryGetValue(control, out menu) ? menu : null;
        }
    }
    public class BarDockControl : Control {
        public BarDockControl(BarManager manager) {
            Manager = manager;
            Dock = DockStyle.Top;
            Height = 26;
        }
        public BarManager Manager { get; private set; }
    }
    public class Bar {
        public Bar(BarManager manager, string barName) {
            Manager = manager;
            ItemLinks = new BarItemLinkCollection();
            BarControl = new CustomLinksControl(this);
            manager.AddBar(this);
        }
        public BarManager Manager { get; private set; }
        public BarItemLinkCollection ItemLinks { get; private set; }
        internal CustomLinksControl BarControl { get; private set; }
    }
    public abstract class BarItem : Component {
        protected BarItem(BarManager manager, string caption) {
            Manager = manager;
            Caption = caption;
            Enabled = true;
        }
        public BarManager Manager { get; private set; }
        public string Caption { get; set; }
        public string Name { get; set; }
        public object Tag { get; set; }
        public string Hint { get; set; }
        public bool Enabled { get; set; }
        public BarItemVisibility Visibility { get; set; }
        public event ItemClickEventHandler ItemClick;
        protected virtual void OnClick(BarItemLink link) {
            if(ItemClick != null) ItemClick(this, new ItemClickEventArgs(this, link));
        }
        internal void PerformClick(BarItemLink link) { OnClick(link); }
        internal abstract BarItemLink CreateLink();
    }
    public class BarButtonItem : BarItem {
        public BarButtonItem(BarManager manager, string caption) : base(manager, caption) { }
        public PopupMenu DropDownControl { get; set; }
        internal override BarItemLink CreateLink() { return new BarButtonItemLink(this); }
    }
    public class BarStaticItem : BarItem {
        public BarStaticItem(BarManager manager, string caption) : base(manager, caption) { }
        internal override BarItemLink CreateLink() { return new BarStaticItemLink(this); }
    }
    public class BarEditItem : BarItem {
        private object editValue;
        public BarEditItem(BarManager manager, RepositoryItem edit) : base(manager, "") {
            Edit = edit;
            Width = 120;
        }
        public RepositoryItem Edit { get; private set; }
        public int Width { get; set; }
        public event EventHandler EditValueChanged;
        public object EditValue {
            get { return editValue; }
            set {
                editValue = value;
                if(EditValueChanged != null) EditValueChanged(this, EventArgs.Empty);
            }
        }
        internal override BarItemLink CreateLink() { return new BarEditItemLink(this); }
    }
    public class BarSubItem : BarItem {
        public BarSubItem(BarManager manager, string caption) : base(manager, caption) { ItemLinks = new BarItemLinkCollection(); }
        public BarItemLinkCollection ItemLinks { get; private set; }
        internal override BarItemLink CreateLink() { return new BarSubItemLink(this); }
    }
    public class BarItemLink {
        internal BarItemLink(BarItem item) { Item = item; }
        public BarItem Item { get; private set; }
        public BarManager Manager { get { return Item.Manager; } }
        public string Caption { get { return Item.Caption; } }
        public string DisplayCaption { get { return Item.Caption; } }
        public bool Enabled { get { return Item.Enabled; } }
    }
    public class BarButtonItemLink : BarItemLink {
        internal BarButtonItemLink(BarItem item) : base(item) { }
    }
    public class BarStaticItemLink : BarItemLink {
        internal BarStaticItemLink(BarItem item) : base(item) { }
    }
    public class BarCustomContainerItemLink : BarItemLink {
        internal BarCustomContainerItemLink(BarItem item) : base(item) { }
        public List<BarItemLink> VisibleLinks {
            get {
                List<BarItemLink> links = new List<BarItemLink>();
                foreach(BarItemLink link in ((BarSubItem)Item).ItemLinks) {
                    if(link.Item.Visibility != BarItemVisibility.Never) links.Add(link);
                }
                return links;
            }
        }
    }
    public class BarSubItemLink : BarCustomContainerItemLink {
        internal BarSubItemLink(BarItem item) : base(item) { }
    }
    /// <summary>
    /// A link whose editor is shown in place on its bar while it is edited.
    /// </summary>
    public class BarEditItemLink : BarItemLink {
        internal BarEditItemLink(BarItem item) : base(item) { }
        public new BarEditItem Item { get { return (BarEditItem)base.Item; } }
        public void ShowEditor() {
            if(Manager.ActiveEditor != null) return;
            foreach(Bar bar in Manager.Bars) {
                Rectangle bounds = bar.BarControl.GetLinkBounds(this);
                if(bounds.IsEmpty) continue;
                BaseEdit editor = Item.Edit.CreateEditor();
                editor.EditValue = Item.EditValue;
                editor.Bounds = bounds;
                bar.BarControl.Controls.Add(editor);
                editor.Focus();
                Manager.ActiveEditor = editor;
                Manager.ActiveEditItemLink = this;
                return;
            }
        }
        public void CloseEditor() {
            BaseEdit editor = Manager.ActiveEditor;
            if(editor == null) return;
            Item.EditValue = editor.EditValue;
            editor.Parent.Invalidate();
            editor.Parent.Controls.Remove(editor);
            editor.Dispose();
            Manager.ActiveEditor = null;
            Manager.ActiveEditItemLink = null;
        }
    }
    public class BarItemLinkCollection : IEnumerable<BarItemLink> {
        private List<BarItemLink> links = new List<BarItemLink>();
        public BarItemLink Add(BarItem item) {
            BarItemLink link = item.CreateLink();
            links.Add(link);
            return link;
        }
        public IEnumerator<BarItemLink> GetEnumerator() { return links.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return links.GetEnumerator(); }
    }
    public class PopupMenu : Component {
        public PopupMenu(BarManager manager) {
            Manager = manager;
            ItemLinks = new BarItemLinkCollection();
        }
        public BarManager Manager { get; private set; }
        public BarItemLinkCollection ItemLinks { get; private set; }
        public void ShowPopup(Point screenPoint) {
            ContextMenuStrip menu = new ContextMenuStrip();
            foreach(BarItemLink link in ItemLinks) {
                BarItemLink menuLink = link;
                ToolStripItem menuItem = menu.Items.Add(link.DisplayCaption, null, delegate { menuLink.Item.PerformClick(menuLink); });
                menuItem.Enabled = link.Enabled;
                menuItem.Visible = link.Item.Visibility != BarItemVisibility.Never;
            }
            menu.Show(screenPoint);
        }
    }
}
