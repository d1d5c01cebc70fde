using static JXAutoUpdate.Tests.FormHelpers;

namespace JXAutoUpdate.Tests
{
    public class GameStartTests
    {
        private static MainForm ReadyLauncher(string gamePath)
        {
            WriteGame(gamePath);
            var launcher = LauncherIn(gamePath);
            // Index 1 is the 800x600 size, which appears as "800 600" at the end of each logged
            // line.
            Field<ComboBox>(launcher, "comboBox1").SelectedIndex = 1;
            SetField(launcher, "requiredFilesReady", true);
            return launcher;
        }

        [Fact]
        public void StartGame_RunsGameExeWithModeAndWindowSize()
        {
            var gamePath = UpdateServer.TempDir();
            using var launcher = ReadyLauncher(gamePath);

            launcher.BtnVaoGame_Click();

            // With no account chosen, the arguments are expected to be "1 2 3 0 800 600".
            Assert.Equal("1 2 3 0 800 600", ReadGameLog(gamePath));
        }

        [Fact]
        public void DoubleClickingAnAccount_LogsItIn()
        {
            var gamePath = UpdateServer.TempDir();
            using var launcher = ReadyLauncher(gamePath);
            launcher.ClientObjectCallBack(new uClientObject { AccountName = "hero", Password = "pw", Status = eClientObject.Add });
            launcher.Show();

            // Cell (0, 0) is the first column of the only row, hero.
            Call(launcher, "DataGridView1_CellDoubleClick", null, new DataGridViewCellEventArgs(0, 0));

            // The account name and password take the first two places, followed by EMPTY, 0 and
            // the window size.
            Assert.Equal("hero pw EMPTY 0 800 600", ReadGameLog(gamePath));
            Assert.Equal("Bắt đầu vào game", Field<List<uClientObject>>(launcher, "ListuClientObject")[0].Info);
        }

        [Fact]
        public void AutoLogin_MarksATickedAccount_ThenStartsItOnTheNextTick()
        {
            var gamePath = UpdateServer.TempDir();
            using var launcher = ReadyLauncher(gamePath);
            launcher.ClientObjectCallBack(new uClientObject { AccountName = "hero", Password = "pw", Train24h = true, Status = eClientObject.Add });
            launcher.ClientObjectCallBack(new uClientObject { AccountName = "mage", Password = "pw", Status = eClientObject.Add });
            var accounts = Field<List<uClientObject>>(launcher, "ListuClientObject");

            Call(launcher, "timer_uClient_Tick", null, EventArgs.Empty);
            // The first tick only marks hero, whose Train24h is true, with a countdown message;
            // mage, with no Train24h, keeps an empty Info.
            Assert.Equal(new[] { "Tự login sau 10s", "" }, accounts.Select(a => a.Info));

            // The second tick starts the marked account, and its process id is recorded in PID.
            Call(launcher, "timer_uClient_Tick", null, EventArgs.Empty);
            Assert.Equal("hero pw EMPTY 0 800 600", ReadGameLog(gamePath));
            Assert.NotEqual(0, accounts[0].PID);
        }
    }
}
