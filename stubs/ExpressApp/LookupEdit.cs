// Stand-in for the application framework's lookup editor (DevExpress.ExpressApp.Win.Editors.LookupEdit): an editor that picks one of its objects by display text.
using System;
using System.Collections;
using System.ComponentModel;
using DevExpress.XtraEditors;

namespace DevExpress.ExpressApp.Win.Editors {
    public class LookupEdit : ButtonEdit {
        public IList DataSource { get; set; }
        public string DisplayMember { get; set; }
        private string GetDisplayText(object item) {
            return Convert.ToString(string.IsNullOrEmpty(DisplayMember) ? item : TypeDescriptor.GetProperties(item)[DisplayMember].GetValue(item));
        }
        public void ShowPopup() { }
        public void SetEditValueByDisplayValue(string text) {
            foreach(object item in DataSource) {
                if(GetDisplayText(item) == text) {
                    EditValue = item;
                    Text = text;
                    return;
                }
            }
            throw new InvalidOperationException(string.Format("The '{0}' object was not found", text));
        }
    }
}
