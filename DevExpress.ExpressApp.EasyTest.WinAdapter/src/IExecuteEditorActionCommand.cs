/*
 * Declares a contract with one method that runs an editor action.
 */
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
namespace DevExpress.ExpressApp.EasyTest.WinAdapter {
    public interface IExecuteEditorActionCommand {
        void ExecuteAction();
    }
}
