/*
 * Adapts a TextBoxBase for text entry: text is checked against the box's MaxLength, and once the
 * base class has set the text, the box is flagged as Modified.
 */
using System;
using System.Windows.Forms;
namespace DevExpress.ExpressApp.EasyTest.WinAdapter {
    public class TextBoxBaseWinControl : WinTextEditableControl {
        private TextBoxBase textBoxBase;
        public TextBoxBaseWinControl(Object control)
            : base(control) {
            this.textBoxBase = (TextBoxBase)control;
        }
        protected override string Validate(string text) {
            return ValidateMaxLength(textBoxBase.MaxLength, text);
        }
        protected override void InternalSetText(string text) {
            base.InternalSetText(text);
            textBoxBase.Modified = true;
        }
    }
}
