/*
 * Presents a WinForms Form to the test framework as a control whose Text is the form's caption.
 */
using System.Windows.Forms;
namespace DevExpress.ExpressApp.EasyTest.WinAdapter {
    public class FormControl : BaseWinControl {
        protected Form form;
        public FormControl(Form form)
            : base(form) {
            this.form = form;
        }
        public override string Text {
            get { return form.Text; }
        }
    }
}
