using DevExpress.ExpressApp.Win;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Reports;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Security;
using System.ComponentModel;
using DevExpress.ExpressApp.Utils;
using Infralution.Licensing;
using System.Windows.Forms;
using DevExpress.ExpressApp.Updating;
using DevExpress.Persistent.Base;
using Credit.Module;
using DevExpress.ExpressApp.Reports.Win;

namespace Credit.Win {
	/// <summary>
	/// Overrides only Name and Description; the constructor adds nothing, so all other module
	/// behaviour comes from ApplicationModule.
	/// </summary>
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
