/*
 * Checks the account flow. The settings dialog writes its text boxes into a uClientObject and sets
 * its Status. The launcher's ClientObjectCallBack applies that Status to ClientData.tsv in the
 * game folder, and the search box filters the grid. Handlers are reached through FormHelpers
 * reflection, the way a click would call them.
 */
using static JXAutoUpdate.Tests.FormHelpers;

namespace JXAutoUpdate.Tests
{
    public class AccountTests
    {
        [Fact]
        public void SettingDialog_SaveFillsTheAccount_AndDeleteMarksIt()
        {
            var account = new uClientObject();
            // A fresh account through Save is expected to come back marked Add.
            using (var dialog = new frmSettingClient(account))
            {
                Field<TextBox>(dialog, "txtAccountName").Text = "hero";
                Field<TextBox>(dialog, "txtPassword").Text = "secret";
                Call(dialog, "btOK_Click", null, EventArgs.Empty);
                Assert.Equal(DialogResult.OK, dialog.DialogResult);
            }
            Assert.Equal(("hero", "secret", eClientObject.Add), (account.AccountName, account.Password, account.Status));

            // Reopening the dialog on the same account and pressing the delete button only marks
            // it Delete; the row is removed later by the callback.
            using (var dialog = new frmSettingClient(account))
            {
                Field<TextBox>(dialog, "txtAccountName").Text = "hero";
                // The handler name contains Vietnamese letters and must match the method name
                // exactly for reflection to find it.
                Call(dialog, "btXóa_Click", null, EventArgs.Empty);
                Assert.Equal(DialogResult.OK, dialog.DialogResult);
            }
            Assert.Equal(eClientObject.Delete, account.Status);
        }

        [Fact]
        public void AccountCallback_AddsUpdatesAndDeletesRowsOfClientData()
        {
            // Each test gets its own empty temp folder, so ClientData.tsv starts absent.
            var gamePath = UpdateServer.TempDir();
            var clientData = Path.Combine(gamePath, "ClientData.tsv");
            using var launcher = LauncherIn(gamePath);

            launcher.ClientObjectCallBack(new uClientObject { AccountName = "hero", Password = "one", Status = eClientObject.Add });
            launcher.ClientObjectCallBack(new uClientObject { AccountName = "mage", Password = "two", Status = eClientObject.Add });
            // An Update with an existing AccountName replaces that row, so hero ends with password
            // three and Train24h true.
            launcher.ClientObjectCallBack(new uClientObject { AccountName = "hero", Password = "three", Train24h = true, Status = eClientObject.Update });
            // Status None is expected to leave the file alone, so mage keeps password two.
            launcher.ClientObjectCallBack(new uClientObject { AccountName = "mage", Password = "lost", Status = eClientObject.None });

            // mage never set Train24h, yet it reads back as false, so a null value comes back as
            // false.
            Assert.Equal(new[] { ("hero", "three", (bool?)true), ("mage", "two", false) },
                MainForm.ReadClientData(clientData).Select(a => (a.AccountName, a.Password, a.Train24h)));
            // Delete matches on AccountName alone; the password is left empty.
            launcher.ClientObjectCallBack(new uClientObject { AccountName = "hero", Status = eClientObject.Delete });
            Assert.Equal(new[] { "mage" }, MainForm.ReadClientData(clientData).Select(a => a.AccountName));
        }

        [Fact]
        public void Search_FiltersAccountsByName_IgnoringCase()
        {
            using var launcher = LauncherIn(UpdateServer.TempDir());
            launcher.ClientObjectCallBack(new uClientObject { AccountName = "Hero", Password = "one", Status = eClientObject.Add });
            launcher.ClientObjectCallBack(new uClientObject { AccountName = "mage", Password = "two", Status = eClientObject.Add });

            // "hER" matches "Hero" without regard to case, and "mage" drops out.
            Field<TextBox>(launcher, "txtSearchAccount").Text = "hER";

            var listed = (List<uClientObject>)Field<DataGridView>(launcher, "dataGridView1").DataSource;
            Assert.Equal(new[] { "Hero" }, listed.Select(a => a.AccountName));
        }
    }
}
