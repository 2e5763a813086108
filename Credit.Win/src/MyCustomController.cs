/*
 * Makes choosing an item in a root report list view run the report instead of the default
 * open-object behaviour. When the frame is assigned, the controller subscribes to the activation
 * of the standard open-object controller and keeps a reference to the frame's report controller.
 * When this controller activates, it sets the list view's selected-item action to that
 * controller's ExecuteReport action.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Reports;
using DevExpress.ExpressApp.SystemModule;

namespace Credit.Win {
	public class MyCustomController : ViewController {
        /// <summary>
        /// Stays null when the frame has no report controller, which turns both the cancel and the
        /// action swap into no-ops.
        /// </summary>
        ReportsViewController standardPreviewReportController;

        protected override void OnFrameAssigned() {
            base.OnFrameAssigned();
            ListViewProcessCurrentObjectController standardProcessCurrentObjectController = Frame
                .GetController<ListViewProcessCurrentObjectController>();

            if (standardProcessCurrentObjectController != null) {
                standardProcessCurrentObjectController.Activating += standard_Activating;
            }
            standardPreviewReportController = Frame.GetController<ReportsViewController>();
        }
        private void standard_Activating(object sender, ViewControllerActivatingEventArgs e) {
            if (!e.Cancel && standardPreviewReportController != null) {
                // Cancels the default open action only for root list views of ReportData or its
                // descendants, so opening an item never shows the editing form.
                e.Cancel = typeof(ReportData).IsAssignableFrom(e.View.ObjectType) && e.View.IsRoot && e.View is ListView;
            }
        }
        /// <summary>
        /// The cast holds because the constructor limits this controller to list views.
        /// </summary>
        protected override void OnActivated() {
            base.OnActivated();
            if (standardPreviewReportController != null) {
                ((ListView)View).ProcessSelectedItemAction = standardPreviewReportController.Actions["ExecuteReport"];
            }
        }
		public MyCustomController() {
            TargetObjectType = typeof(ReportData);
            TargetViewNesting = Nesting.Root;
            TargetViewType = ViewType.ListView;
		}
	}
}
