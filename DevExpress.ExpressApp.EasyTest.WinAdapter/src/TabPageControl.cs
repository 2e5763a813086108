/*
 * Wraps a TabPage so that a click selects it in its parent TabControl, with Enabled read from that
 * parent; a parent of any other type makes the cast throw.
 */
using System;
using System.Windows.Forms;
namespace DevExpress.ExpressApp.EasyTest.WinAdapter {
    public class TabPageControl : BaseClickableWinControl {
        private TabPage tabPage;
        public TabPageControl(Object control) : base(control) {
            this.tabPage = (TabPage)control;
        }
        protected override void ExecuteClick() {
            ((TabControl)tabPage.Parent).SelectedTab = tabPage;
        }
        public override bool Enabled {
            get { return ((TabControl)tabPage.Parent).Enabled; }
        }
    }
}
