/*
 * Runs the launcher's update flow against the loopback UpdateServer. The check lists the pending
 * files and the button downloads them and writes the version; a background task then fetches the
 * .pak files and writes a separate optional version marker.
 */
using static JXAutoUpdate.Tests.FormHelpers;

namespace JXAutoUpdate.Tests
{
    public class LauncherUpdateTests
    {
        [Fact]
        public void UpdateCheck_ListsPendingFiles_AndTheButtonBringsThemAndThePaksIn()
        {
            using var server = new UpdateServer();
            server.Publish("2.0", ("config.ini", "players=100"), ("data/maps.txt", "520"), ("sound.pak", "pak"));
            var gamePath = UpdateServer.TempDir();
            using var launcher = LauncherIn(gamePath, server.Host);
            launcher.Show();
            var status = Field<Label>(launcher, "lbProgress");
            var start = Field<Button>(launcher, "brandStart");

            // Pump is needed because the launcher's Invoke calls must be served on this thread
            // while the task runs.
            Pump(() => (Task)Call(launcher, "CheckNewUpdate")!);
            // Three files are published but two are counted, because sound.pak is left out of the
            // required set.
            Assert.Equal(("Có 2 file cần cập nhật - phiên bản 2.0.", "CẬP NHẬT"), (status.Text, start.Text));

            Pump(() => (Task)Call(launcher, "BtnCapNhat_Click")!);
            Assert.Equal(("2.0", "VÀO GIANG HỒ"), (File.ReadAllText(Path.Combine(gamePath, "_version.json")), start.Text));
            Assert.Equal("520", File.ReadAllText(Path.Combine(gamePath, "data", "maps.txt")));

            // Waits on the private optionalDownloadTask; the DoEvents after it lets the final
            // label update run.
            Pump(() => Field<Task>(launcher, "optionalDownloadTask"));
            Application.DoEvents();
            Assert.Equal("Có thể vào game — đã tải đủ PAK tùy chọn", status.Text);
            Assert.Equal("2.0", File.ReadAllText(Path.Combine(gamePath, "_optional_version.json")));
        }
    }
}
