/*
 * Presents a fixed string as a control that always reports enabled, with its text taken from the
 * constructor argument.
 */
using DevExpress.EasyTest.Framework;
namespace DevExpress.ExpressApp.EasyTest.WinAdapter {
    public class StringControl : BaseControl {
        string text;
        public StringControl(string text) {
            this.text = text;
        }
        public override bool Enabled {
            get { return true; }
        }
        public override string Text {
            get {
                return text;
            }
            // Writes go to the base Text, while the getter above keeps returning the stored field.
            set {
                base.Text = value;
            }
        }
    }
}
