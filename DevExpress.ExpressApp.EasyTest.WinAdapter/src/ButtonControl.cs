/*
 * Wraps a WinForms Button for the clickable-control base, which clicks it by calling the button's
 * PerformClick.
 */
using System;
using System.Windows.Forms;
namespace DevExpress.ExpressApp.EasyTest.WinAdapter {
    public class ButtonControl : BaseClickableWinControl {
        private delegate void ThreadExceptionHandler(Exception e);
        private Button button;
        public ButtonControl(Object control) : base(control) {
            this.button = (Button)control;
        }
        protected override void ExecuteClick() {
            button.PerformClick();
        }
    }
}
