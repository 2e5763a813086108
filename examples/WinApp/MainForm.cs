using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;
using DevExpress.XtraNavBar;
using DevExpress.XtraTreeList;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;

namespace WinApp {
    public class Manager {
        public string Name { get; set; }
    }
    /// <summary>
    /// The orders, with one control of each kind that the script commands drive, tagged for them.
    /// What a command does shows in the Status field.
    /// </summary>
    public class MainForm : Form {
        private BarManager manager;
        private Label status = new Label { Tag = "testfield=Status", Location = new Point(140, 400), Size = new Size(600, 20) };
        public MainForm(List<Order> orders) {
            Text = "Orders";
            ClientSize = new Size(940, 430);
            Controls.Add(status);
            AddBars();
            AddNavigation();
            AddFields();
            AddOrders(orders);
            AddCategories();
        }
        private void SetStatus(string text) { status.Text = text; }
        private BarButtonItem AddButton(Bar bar, string caption, string hint) {
            BarButtonItem item = new BarButtonItem(manager, caption) { Hint = hint };
            bar.ItemLinks.Add(item);
            return item;
        }
        private void AddBars() {
            manager = new BarManager { Form = this };
            Bar bar = new Bar(manager, "Main");
            AddButton(bar, "Save", "Save the order").ItemClick += delegate { SetStatus("Saved"); };
            AddButton(bar, "Confirm", "Ask before saving").ItemClick += delegate {
                SetStatus("Confirmed: " + XtraMessageBox.Show(this, "Save the changes?", "Confirm", MessageBoxButtons.YesNo));
            };
            AddButton(bar, "Archive", "Archive the order").Enabled = false;
            AddButton(bar, "Refresh", "Read the orders again").Visibility = BarItemVisibility.Never;
            BarEditItem find = new BarEditItem(manager, new RepositoryItemTextEdit()) { Caption = "Find" };
            find.EditValueChanged += delegate { SetStatus("Find: " + find.EditValue); };
            bar.ItemLinks.Add(find);
        }
        private void AddNavigation() {
            NavBarControl navBar = new NavBarControl { Tag = "testaction=Navigation", Location = new Point(4, 34), Size = new Size(130, 360) };
            NavBarGroup modules = new NavBarGroup("Modules");
            navBar.Groups.Add(modules);
            foreach(string caption in new[] { "Orders", "Customers", "Reports" }) {
                modules.ItemLinks.Add(new NavBarItem(caption) { Enabled = caption != "Reports" });
            }
            navBar.LinkClicked += delegate(object sender, NavBarLinkEventArgs e) { SetStatus("Module: " + e.Link.Caption); };
            Controls.Add(navBar);
        }
        private void AddField(Control parent, string caption, Control editor, int top) {
            parent.Controls.Add(new Label { Text = caption, Location = new Point(6, top + 3), Size = new Size(90, 18) });
            editor.Tag = "testfield=" + caption;
            editor.Location = new Point(100, top);
            editor.Width = 200;
            parent.Controls.Add(editor);
        }
        private void AddFields() {
            TabControl tabs = new TabControl { Location = new Point(140, 34), Size = new Size(330, 300) };
            TabPage general = new TabPage("General"), notes = new TabPage("Notes");
            tabs.TabPages.AddRange(new[] { general, notes });
            tabs.SelectedIndexChanged += delegate { SetStatus("Tab: " + tabs.SelectedTab.Text); };
            AddField(general, "Customer", new TextBox(), 6);
            TextEdit comment = new TextEdit();
            comment.Properties.MaxLength = 20;
            AddField(general, "Comment", comment, 32);
            TextEdit code = new TextEdit { Text = "A-1" };
            code.Properties.ReadOnly = true;
            AddField(general, "Code", code, 58);
            AddField(general, "Created", new TextBox { Text = "2026-12-01", Enabled = false }, 84);
            AddField(general, "Urgent", new CheckEdit(), 110);
            ComboBoxEdit priority = new ComboBoxEdit();
            priority.Properties.Items.AddRange(new object[] { "Low", "Normal", "High" });
            priority.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            AddField(general, "Priority", priority, 136);
            LookUpEdit managerEdit = new LookUpEdit();
            managerEdit.Properties.DataSource = new List<Manager> { new Manager { Name = "Ann Lee" }, new Manager { Name = "Bob Stone" } };
            managerEdit.Properties.DisplayMember = "Name";
            AddField(general, "Manager", managerEdit, 162);
            ButtonEdit attachment = new ButtonEdit();
            attachment.ButtonClick += delegate { SetStatus("Attachment chosen"); };
            AddField(general, "Attachment", attachment, 188);
            VGridControl properties = new VGridControl { Height = 50 };
            properties.Rows.Add(new EditorRow());
            properties.Rows[0].Properties.Caption = "Weight";
            properties.Rows[0].Properties.Value = "10";
            AddField(general, "Properties", properties, 214);
            AddField(notes, "Notes", new TextBox { Multiline = true, Height = 60 }, 6);
            Controls.Add(tabs);
            LayoutControl layout = new LayoutControl { Location = new Point(140, 340), Size = new Size(330, 50) };
            TabbedGroup contacts = layout.AddTabbedGroup();
            contacts.AddTabPage("Address");
            contacts.AddTabPage("Phones");
            contacts.SelectedPageChanged += delegate { SetStatus("Contacts: " + contacts.SelectedTabPage.Text); };
            Controls.Add(layout);
            Button clear = new Button { Text = "Clear", Location = new Point(480, 340) };
            clear.Click += delegate { SetStatus(""); };
            Controls.Add(clear);
        }
        private void AddOrders(List<Order> orders) {
            GridControl grid = new GridControl { Tag = "testtable=Orders", Location = new Point(480, 34), Size = new Size(450, 160), DataSource = orders };
            GridView view = (GridView)grid.MainView;
            foreach(string field in new[] { "Number", "Customer", "Amount", "Paid" }) {
                view.Columns.AddField(field);
            }
            grid.DoubleClick += delegate { SetStatus("Opened order " + ((Order)view.GetRow(view.FocusedRowHandle)).Number); };
            PopupMenu menu = new PopupMenu(manager);
            BarButtonItem markPaid = new BarButtonItem(manager, "Mark Paid");
            markPaid.ItemClick += delegate {
                foreach(int row in view.GetSelectedRows()) {
                    ((Order)view.GetRow(row)).Paid = true;
                }
                view.LayoutChanged();
                SetStatus("Marked paid");
            };
            menu.ItemLinks.Add(markPaid);
            menu.ItemLinks.Add(new BarButtonItem(manager, "Cancel Order") { Enabled = false });
            manager.SetPopupContextMenu(grid, menu);
            grid.MenuManager = manager;
            Controls.Add(grid);
        }
        private void AddCategories() {
            TreeList tree = new TreeList { Tag = "testtable=Categories", Location = new Point(480, 200), Size = new Size(260, 130) };
            tree.Columns.Add("Name");
            tree.Columns.Add("Products");
            DevExpress.XtraTreeList.Nodes.TreeListNode hardware = tree.AppendNode(new object[] { "Hardware", 2 }, null);
            tree.AppendNode(new object[] { "Disks", 1 }, hardware);
            tree.AppendNode(new object[] { "Screens", 1 }, hardware);
            tree.AppendNode(new object[] { "Software", 0 }, null);
            Controls.Add(tree);
        }
    }
}
