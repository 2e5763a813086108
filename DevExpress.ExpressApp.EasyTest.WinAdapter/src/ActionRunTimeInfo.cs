/*
 * Bundles a thread with two forms, an active one and an earlier one, all set once by the
 * constructor into public fields.
 */
using System.Windows.Forms;
using System.Threading;

namespace DevExpress.ExpressApp.EasyTest.WinAdapter {
    public class ActionRunTimeInfo {
        public Thread Thread;
        public Form ActiveForm;
        public Form BeforeForm;
        public ActionRunTimeInfo(Thread thread, Form activeForm, Form beforeForm) {
            Thread = thread;
            ActiveForm = activeForm;
            BeforeForm = beforeForm;
        }
    }
}
