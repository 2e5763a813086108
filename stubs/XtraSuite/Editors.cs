// Stand-in for the control suite's editors (DevExpress.XtraEditors and its Repository, Controls, Drawing, ListControls, Container namespaces): small Windows Forms controls that keep their value, read-only state, items and lookups.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.ListControls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.Utils {
    public class AppearanceObject { }
}
namespace DevExpress.XtraEditors.Container {
    /// <summary>
    /// A control that hosts in-place editors; MenuManager gives its popup menus.
    /// </summary>
    public class EditorContainer : Control {
        public object MenuManager { get; set; }
        public EditorContainer() {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }
    }
}
namespace DevExpress.XtraEditors.Controls {
    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }
    public class EditorButton { }
    public class EditorButtonCollection : List<EditorButton> { }
    public class ButtonPressedEventArgs : EventArgs {
        public ButtonPressedEventArgs(EditorButton button) { Button = button; }
        public EditorButton Button { get; private set; }
    }
    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);
}
namespace DevExpress.XtraEditors.Drawing {
    public class EditorButtonObjectInfoArgs {
        public EditorButtonObjectInfoArgs(EditorButton button, DevExpress.Utils.AppearanceObject appearance) { Button = button; }
        public EditorButton Button { get; private set; }
    }
}
namespace DevExpress.XtraEditors.ListControls {
    public class LookUpListDataAdapter {
        internal int count;
        public int ItemCount { get { return count; } }
    }
}
namespace DevExpress.XtraEditors.Repository {
    /// <summary>
    /// Settings of an editor; it also creates in-place editors for grids and bars.
    /// </summary>
    public class RepositoryItem {
        public bool ReadOnly { get; set; }
        public virtual string GetDisplayText(object value) {
            return value == null ? string.Empty : value.ToString();
        }
        protected virtual BaseEdit CreateEditorCore() { return new TextEdit(); }
        public BaseEdit CreateEditor() {
            BaseEdit editor = CreateEditorCore();
            editor.properties = this;
            return editor;
        }
    }
    public class RepositoryItemTextEdit : RepositoryItem {
        public int MaxLength { get; set; }
    }
    public class RepositoryItemButtonEdit : RepositoryItemTextEdit {
        private EditorButtonCollection buttons = new EditorButtonCollection { new EditorButton() };
        public EditorButtonCollection Buttons { get { return buttons; } }
        protected override BaseEdit CreateEditorCore() { return new ButtonEdit(); }
    }
    public class RepositoryItemComboBox : RepositoryItemButtonEdit {
        private List<object> items = new List<object>();
        public List<object> Items { get { return items; } }
        public TextEditStyles TextEditStyle { get; set; }
        protected override BaseEdit CreateEditorCore() { return new ComboBoxEdit(); }
    }
    public class RepositoryItemCheckEdit : RepositoryItem {
        protected override BaseEdit CreateEditorCore() { return new CheckEdit(); }
    }
    /// <summary>
    /// Lists the objects of DataSource by their DisplayMember; the key of an object is its
    /// ValueMember, or the object itself.
    /// </summary>
    public class RepositoryItemLookUpEdit : RepositoryItemButtonEdit {
        private LookUpListDataAdapter dataAdapter = new LookUpListDataAdapter();
        private Hashtable displayValues = new Hashtable();
        public object DataSource { get; set; }
        public string DisplayMember { get; set; }
        public string ValueMember { get; set; }
        private static object Member(object item, string member) {
            return string.IsNullOrEmpty(member) ? item : TypeDescriptor.GetProperties(item)[member].GetValue(item);
        }
        internal void LoadData() {
            displayValues.Clear();
            dataAdapter.count = 0;
            IEnumerable items = DataSource as IEnumerable;
            if(items == null) return;
            foreach(object item in items) {
                object display = Member(item, DisplayMember);
                displayValues[Member(item, ValueMember)] = display == null ? null : display.ToString();
                dataAdapter.count++;
            }
        }
        public object GetKeyValueByDisplayText(string text) {
            LoadData();
            foreach(DictionaryEntry entry in displayValues) {
                if((string)entry.Value == text) return entry.Key;
            }
            return null;
        }
        public object GetDisplayValueByKeyValue(object keyValue) {
            LoadData();
            if(keyValue == null) return null;
            if(displayValues.ContainsKey(keyValue)) return displayValues[keyValue];
            PropertyDescriptor key = string.IsNullOrEmpty(ValueMember) ? null : TypeDescriptor.GetProperties(keyValue)[ValueMember];
            return key == null ? null : displayValues[key.GetValue(keyValue)];
        }
        public override string GetDisplayText(object value) {
            return (string)GetDisplayValueByKeyValue(value) ?? string.Empty;
        }
        protected override BaseEdit CreateEditorCore() { return new LookUpEdit(); }
    }
}
namespace DevExpress.XtraEditors {
    /// <summary>
    /// An editor: EditValue is its value and Text shows it; typing a text sets the value.
    /// </summary>
    public class BaseEdit : Control {
        internal RepositoryItem properties;
        private object editValue;
        private bool settingValue;
        public event EventHandler EditValueChanged;
        public BaseEdit() {
            properties = CreateProperties();
            SetStyle(ControlStyles.ResizeRedraw, true);
            Size = new Size(150, 22);
        }
        protected virtual RepositoryItem CreateProperties() { return new RepositoryItemTextEdit(); }
        public RepositoryItem Properties { get { return properties; } }
        public bool IsModified { get; set; }
        public virtual object EditValue {
            get { return editValue; }
            set {
                editValue = value;
                settingValue = true;
                try { Text = properties.GetDisplayText(value); }
                finally { settingValue = false; }
                if(EditValueChanged != null) EditValueChanged(this, EventArgs.Empty);
            }
        }
        protected virtual object ParseText(string text) { return text; }
        protected override void OnTextChanged(EventArgs e) {
            base.OnTextChanged(e);
            if(!settingValue) {
                editValue = ParseText(Text);
                if(EditValueChanged != null) EditValueChanged(this, EventArgs.Empty);
            }
            Invalidate();
        }
        public bool DoValidate() { return true; }
        protected override void OnPaint(PaintEventArgs e) {
            e.Graphics.Clear(properties.ReadOnly || !Enabled ? SystemColors.Control : SystemColors.Window);
            ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, Border3DStyle.SunkenOuter);
            TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(3, 3, Width - 6, Height - 6), ForeColor, TextFormatFlags.Left);
        }
    }
    public class TextEdit : BaseEdit {
        protected override RepositoryItem CreateProperties() { return new RepositoryItemTextEdit(); }
        public new RepositoryItemTextEdit Properties { get { return (RepositoryItemTextEdit)properties; } }
    }
    public class ButtonEdit : TextEdit {
        public event ButtonPressedEventHandler ButtonClick;
        protected override RepositoryItem CreateProperties() { return new RepositoryItemButtonEdit(); }
        public new RepositoryItemButtonEdit Properties { get { return (RepositoryItemButtonEdit)properties; } }
        protected virtual void OnClickButton(EditorButtonObjectInfoArgs buttonInfo) {
            if(ButtonClick != null) ButtonClick(this, new ButtonPressedEventArgs(buttonInfo.Button));
        }
        protected override void OnMouseDown(MouseEventArgs e) {
            base.OnMouseDown(e);
            if(e.X > Width - 20) OnClickButton(new EditorButtonObjectInfoArgs(Properties.Buttons[0], null));
        }
        protected override void OnPaint(PaintEventArgs e) {
            base.OnPaint(e);
            ControlPaint.DrawButton(e.Graphics, new Rectangle(Width - 20, 1, 19, Height - 2), ButtonState.Normal);
        }
    }
    public class ComboBoxEdit : ButtonEdit {
        protected override RepositoryItem CreateProperties() { return new RepositoryItemComboBox(); }
        public new RepositoryItemComboBox Properties { get { return (RepositoryItemComboBox)properties; } }
    }
    public class LookUpEdit : ButtonEdit {
        protected override RepositoryItem CreateProperties() { return new RepositoryItemLookUpEdit(); }
        public new RepositoryItemLookUpEdit Properties { get { return (RepositoryItemLookUpEdit)properties; } }
        protected override object ParseText(string text) { return Properties.GetKeyValueByDisplayText(text); }
        public void ShowPopup() {
            Properties.LoadData();
        }
        public void CancelPopup() { }
    }
    public class CheckEdit : BaseEdit {
        public CheckEdit() { EditValue = false; }
        protected override RepositoryItem CreateProperties() { return new RepositoryItemCheckEdit(); }
        public bool Checked {
            get { return EditValue is bool && (bool)EditValue; }
            set { EditValue = value; }
        }
        protected override object ParseText(string text) { return text == bool.TrueString; }
        protected override void OnClick(EventArgs e) {
            base.OnClick(e);
            if(!properties.ReadOnly) Checked = !Checked;
        }
        protected override void OnPaint(PaintEventArgs e) {
            e.Graphics.Clear(BackColor);
            ControlPaint.DrawCheckBox(e.Graphics, new Rectangle(2, 3, 14, 14), Checked ? ButtonState.Checked : ButtonState.Normal);
        }
    }
    public class SimpleButton : Button { }
    public class XtraMessageBoxArgs {
        public string Text { get; set; }
        public string Caption { get; set; }
    }
    /// <summary>
    /// A message box with its text and one button per answer.
    /// </summary>
    public class XtraMessageBoxForm : Form {
        private XtraMessageBoxArgs message;
        public XtraMessageBoxForm(XtraMessageBoxArgs message, MessageBoxButtons buttons) {
            this.message = message;
            Text = message.Caption;
            ClientSize = new Size(320, 110);
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(new Label { Text = message.Text, Location = new Point(12, 12), Size = new Size(296, 50) });
            DialogResult[] results = buttons == MessageBoxButtons.YesNo ? new[] { DialogResult.Yes, DialogResult.No }
                : buttons == MessageBoxButtons.OKCancel ? new[] { DialogResult.OK, DialogResult.Cancel } : new[] { DialogResult.OK };
            for(int i = 0; i < results.Length; i++) {
                Controls.Add(new SimpleButton { Text = results[i].ToString(), DialogResult = results[i], Location = new Point(140 + i * 88, 72) });
            }
        }
    }
    public static class XtraMessageBox {
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons) {
            using(XtraMessageBoxForm form = new XtraMessageBoxForm(new XtraMessageBoxArgs { Text = text, Caption = caption }, buttons)) {
                return form.ShowDialog(owner);
            }
        }
    }
}
