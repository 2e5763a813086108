/*
 * Declares the Windows application module with a fixed name and an empty description, adding no
 * setup of its own.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Reports;
using DevExpress.ExpressApp.SystemModule;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Persistent.Base;
using Credit.Module;

namespace Credit.Win {
	public sealed class CreditWinModule : ApplicationModule {
		public override string Name {
			get {
				return "CreditWinModule";
			}
		}
		public override string Description {
			get {
				return "";
			}
		}
		public CreditWinModule() {
		}
	}
}
