using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.EasyTest.Framework;
using Xunit;

namespace WinAdapter.Tests {
    public class CommandTests {
        [Fact]
        public void FillFormSetsEveryEditorKindAndCheckFieldValuesReadsThem() {
            using(AppUnderTest app = new AppUnderTest()) {
                const string fields = " Customer = Ann Lee\n Comment = Rush order\n Urgent = True\n Priority = High\n Manager = Bob Stone\n Properties.Weight = 12\n";
                app.Run("*FillForm\n" + fields + "*CheckFieldValues\n" + fields + " Code = A-1\n Created = 2026-12-01\n");
                TestException wrong = Assert.Throws<TestException>(() => app.Run("*CheckFieldValues\n Customer = Ann\n"));
                Assert.Equal("CheckFieldValues: Incorrect 'Customer' field value (expected value: 'Ann', actual value: 'Ann Lee')", wrong.Message);
                Assert.Throws<CommandException>(() => app.Run("*FillForm\n Priority = Urgent\n"));
                Assert.Throws<CommandException>(() => app.Run("*FillForm\n Manager = Nobody\n"));
            }
        }

        [Fact]
        public void ActionsDriveBarsNavBarTabsLayoutAndButtons() {
            using(AppUnderTest app = new AppUnderTest()) {
                Assert.True(Task.Run(() => app.Run("*Action Save\n*CheckFieldValues\n Status = Saved\n*CheckActionsHint\n Save = Save the order\n" +
                    "*Action Navigation(Customers)\n*CheckFieldValues\n Status = Module: Customers\n" +
                    "*Action Notes\n*FillForm\n Notes = Fragile\n*CheckFieldValues\n Status = Tab: Notes\n Notes = Fragile\n*Action General\n" +
                    "*Action Phones\n*CheckFieldValues\n Status = Contacts: Phones\n" +
                    "*Action Find(Ann)\n*CheckFieldValues\n Status = Find: Ann\n Find = Ann\n" +
                    "*Action Clear\n*CheckFieldValues\n Status = ''\n" +
                    "*ActionAvailable Save\n!ActionAvailable Archive\n!ActionVisible Refresh\n*FieldVisible Customer\n!FieldVisible Secret\n")).Wait(30000), "The actions hang");
                Assert.Throws<CommandException>(() => app.Run("*Action Archive\n"));
                Assert.Equal("Action Navigation(Reports): The action 'Navigation' parameter 'Reports' is disabled",
                    "Action Navigation(Reports): " + Assert.Throws<CommandException>(() => app.Run("*Action Navigation(Reports)\n")).Message);
                Assert.Throws<TestException>(() => app.Run("*CheckActionsHint\n Save = Save all\n"));
                Assert.Throws<EasyTestException>(() => app.Run("*OpenModule Orders\n"));
            }
        }

        [Fact]
        public void TablesAreCheckedSelectedAndFilled() {
            using(AppUnderTest app = new AppUnderTest()) {
                app.Run("*CheckTable Orders\n Columns = Number, Customer, Paid\n Row = 2, Bob, False\n Row3 = 3, Cid, False\n Row != 4, Dan, False\n" +
                    "*SelectRecord Orders\n Customer = Bob\n*CheckFieldValues\n Status = Opened order 2\n" +
                    "*FillRecord Orders\n Number = 3\n Customer = Dan\n Amount = 80\n*CheckTable Orders\n Columns = Customer, Amount\n Row3 = Dan, 80\n" +
                    "*SelectRecord Orders\n Number = 1\n Action = Mark Paid\n*CheckTable Orders\n Columns = Number, Paid\n Row1 = 1, True\n Row2 = 2, False\n" +
                    "*ActionVisible Orders.Mark Paid\n!ActionAvailable Orders.Cancel Order\n");
                // The tree list is reached on its own thread only: a touch from the command's thread throws.
                Control.CheckForIllegalCrossThreadCalls = true;
                try {
                    app.Run("*CheckTable Categories\n Columns = Name, Products\n Row = Screens, 1\n Row4 = Software, 0\n");
                }
                finally {
                    Control.CheckForIllegalCrossThreadCalls = false;
                }
                app.Run("*SetTableSelection Orders\n Columns = Customer\n Row = Ann\n Row = Dan\n*CheckTableSelection Orders\n Columns = Customer\n Row = Ann\n Row = Dan\n");
                TestException unselected = Assert.Throws<TestException>(() => app.Run("*CheckTableSelection Orders\n Columns = Customer\n Row = Bob\n"));
                Assert.Equal("The row [\"Bob\"] is not selected", unselected.Message);
                app.Run("*SelectRows Orders\n Columns = Customer\n Row = Bob\n*CheckTableSelection Orders\n Columns = Customer\n Row = Bob\n");
                Assert.Throws<TestException>(() => app.Run("*CheckTableSelection Orders\n Columns = Customer\n Row = Ann\n"));
            }
        }

        [Fact]
        public void TableErrorsNameTheMissingColumnOrRow() {
            using(AppUnderTest app = new AppUnderTest()) {
                TestException column = Assert.Throws<TestException>(() => app.Run("*CheckTable Orders\n Columns = Weight\n Row = 1\n"));
                Assert.Equal("Specified column 'Weight' was not found in a table", column.Message);
                CommandException row = Assert.Throws<CommandException>(() => app.Run("*Action Save\n*SelectRecord Orders\n Customer = Nobody\n"));
                Assert.Equal("The cell with the 'Nobody' value was not found. Checked values: 'Ann','Bob','Cid'", row.Message);
                Assert.Equal(", line 2", row.PositionInScript.ToString());
                TestException missing = Assert.Throws<TestException>(() => app.Run("*CheckTable Orders\n Columns = Customer\n Row = Zed\n"));
                Assert.StartsWith("Specified row was not found in the table:\n'Zed'", missing.Message);
                Assert.Throws<CommandException>(() => app.Run("*SelectRecord Orders\n Weight = 1\n"));
                Assert.Throws<CommandException>(() => app.Run("*SelectRecord Orders\n Customer = Ann\n Action = Cancel Order\n"));
                // An edit item of a popup menu has no bar to open its editor on: the wait for it ends.
                DevExpress.XtraGrid.GridControl grid = (DevExpress.XtraGrid.GridControl)app.Adapter.FindControl(testTagTypes.Table, "Orders");
                app.Invoke(delegate {
                    DevExpress.XtraBars.BarManager manager = (DevExpress.XtraBars.BarManager)grid.MenuManager;
                    manager.GetPopupContextMenu(grid).ItemLinks.Add(new DevExpress.XtraBars.BarEditItem(manager, new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit()) { Caption = "Rate" });
                    return null;
                });
                int threads = System.Diagnostics.Process.GetCurrentProcess().Threads.Count;
                for(int i = 0; i < 2; i++) {
                    Assert.Throws<WarningException>(() => app.Run("*SelectRecord Orders\n Customer = Ann\n Action = Rate\n"));
                    System.Threading.Thread.Sleep(1500);
                }
                Assert.True(System.Diagnostics.Process.GetCurrentProcess().Threads.Count <= threads + 1, "The waits for the editor go on");
            }
        }

        [Fact]
        public void DialogAndCustomCommands() {
            using(AppUnderTest app = new AppUnderTest()) {
                app.Run("*Action Confirm\n*HandleDialog\n Message = Save the changes?\n Respond = Yes\n*CheckFieldValues\n Status = Confirmed: Yes\n");
                app.Run("*CheckFieldIsAbsent Secret\n*ExecuteEditorAction Attachment\n*CheckFieldValues\n Status = Attachment chosen\n");
                Assert.Equal("The 'Customer' field should be absent", Assert.Throws<EasyTestException>(() => app.Run("*CheckFieldIsAbsent Customer\n")).Message);
                Assert.Equal("Unknown: Unknown command", Assert.Throws<CommandException>(() => app.Run("*Unknown Thing\n")).Message);
            }
        }

        [Fact]
        public void DisabledReadOnlyAndDuplicatedFieldsAreRefused() {
            using(AppUnderTest app = new AppUnderTest()) {
                CommandException disabled = Assert.Throws<CommandException>(() => app.Run("*FillForm\n Customer = Ann\n Created = today\n"));
                Assert.Equal("It is impossible to set field value. Control 'Created' is disabled", disabled.Message);
                Assert.Equal(", line 3", disabled.PositionInScript.ToString());
                Assert.Throws<CommandException>(() => app.Run("*FillForm\n Code = B-2\n"));
                app.Run("!FillForm\n Code = B-2\n*CheckFieldValues\n Code = A-1\n");
                DevExpress.XtraBars.BarItemLink find = (DevExpress.XtraBars.BarItemLink)app.Adapter.FindControl(testTagTypes.Action, "Find");
                app.Invoke(delegate { ((DevExpress.XtraBars.BarEditItem)find.Item).Edit.ReadOnly = true; return null; });
                app.Run("!FillForm\n Find = Bob\n*CheckFieldValues\n Find = ''\n");
                Assert.Throws<CommandException>(() => app.Run("!FillForm\n Customer = Ann\n"));
                Assert.Throws<CommandException>(() => app.Run("*FillForm\n Comment = This text is longer than twenty\n"));
                app.Invoke(delegate { app.Form.Controls.Add(new TextBox { Tag = "testfield=Customer" }); return null; });
                Assert.Equal("There are duplicated controls with the 'testfield=Customer' tag",
                    Assert.Throws<EasyTestException>(() => app.Run("*FillForm\n Customer = Ann\n")).Message);
            }
        }
    }
}
