/*
 * Tests PcUpdateClient directly against a fresh loopback UpdateServer and a temp folder. The tests
 * cover fetching the manifest, choosing the required files, finding which local files differ,
 * applying downloads with a hash check, and downloading the optional .pak files.
 */
using System.Net.Http;
using System.Text;

namespace JXAutoUpdate.Tests
{
    public class PcUpdateClientTests
    {
        /// <summary>
        /// A Progress with no handler throws its reports away.
        /// </summary>
        private static readonly IProgress<PcUpdateProgress> NoProgress = new Progress<PcUpdateProgress>();

        [Fact]
        public async Task RequiredUpdate_FindsMissingResizedAndChangedFiles_AndApplyBringsThemIn()
        {
            using var server = new UpdateServer();
            // same.txt already matches, missing.txt is absent and resized.txt differs in length.
            // data/changed.txt has the same length but different bytes, so only its hash gives it
            // away; sound.pak is the optional file.
            server.Publish("2.0", ("same.txt", "same"), ("missing.txt", "new"), ("resized.txt", "longer text"),
                ("data/changed.txt", "abcd"), ("sound.pak", "pak"));
            var root = UpdateServer.TempDir();
            Directory.CreateDirectory(Path.Combine(root, "data"));
            File.WriteAllText(Path.Combine(root, "same.txt"), "same");
            File.WriteAllText(Path.Combine(root, "resized.txt"), "short");
            File.WriteAllText(Path.Combine(root, "data", "changed.txt"), "abce");

            var manifest = await PcUpdateClient.FetchManifestAsync(server.Host, default);
            // Passing false keeps only the required files, so sound.pak never shows up as pending.
            var required = PcUpdateClient.SelectFiles(manifest, false);
            var pending = await PcUpdateClient.GetPendingFilesAsync(required, root, default);

            Assert.Equal("2.0", manifest.Version);
            // Pending files keep the manifest's order, and same.txt is skipped.
            Assert.Equal(new[] { "missing.txt", "resized.txt", "data/changed.txt" }, pending.Select(f => f.Path));
            await PcUpdateClient.ApplyAsync(root, pending, server.Host, NoProgress, default);
            // Checking again after the apply finds nothing left to do.
            Assert.Empty(await PcUpdateClient.GetPendingFilesAsync(required, root, default));
            Assert.Equal("abcd", File.ReadAllText(Path.Combine(root, "data", "changed.txt")));
        }

        [Fact]
        public async Task Apply_RefusesAFileWhoseHashDiffers_AndKeepsTheOldOne()
        {
            using var server = new UpdateServer();
            server.Publish("2.0", ("game.dat", "good"));
            // Overwriting the route after Publish leaves the manifest hash for "good" while the
            // server sends "evil".
            server.Routes["pc/files/game.dat"] = Encoding.UTF8.GetBytes("evil");
            var root = UpdateServer.TempDir();
            File.WriteAllText(Path.Combine(root, "game.dat"), "old");
            var manifest = await PcUpdateClient.FetchManifestAsync(server.Host, default);

            // The hash mismatch raises InvalidDataException, and the next line shows the old file
            // is left in place.
            await Assert.ThrowsAsync<InvalidDataException>(() => PcUpdateClient.ApplyAsync(root, manifest.Files, server.Host, NoProgress, default));
            Assert.Equal("old", File.ReadAllText(Path.Combine(root, "game.dat")));
        }

        [Fact]
        public async Task FetchManifest_ThrowsWhenTheServerHasNone()
        {
            // Nothing is published, so the manifest request gets a 404, which surfaces as
            // HttpRequestException.
            using var server = new UpdateServer();

            await Assert.ThrowsAsync<HttpRequestException>(() => PcUpdateClient.FetchManifestAsync(server.Host, default));
        }

        [Fact]
        public async Task OptionalPaks_ThatFail_AreCountedAndLeaveNoMarker()
        {
            using var server = new UpdateServer();
            server.Publish("3.0", ("sound.pak", "pak data"), ("music.pak", "music"));
            // Removing the route makes sound.pak answer 404 while music.pak still downloads.
            server.Routes.Remove("pc/files/sound.pak");
            var root = UpdateServer.TempDir();
            var manifest = await PcUpdateClient.FetchManifestAsync(server.Host, default);

            // The return value is the number of failed paks, 1 here.
            Assert.Equal(1, await PcUpdateClient.ApplyOptionalAsync(manifest, root, server.Host, _ => { }, default));
            Assert.True(File.Exists(Path.Combine(root, "music.pak")));
            // One failure is enough to keep the optional version marker from being written.
            Assert.False(PcUpdateClient.IsOptionalVersionComplete(manifest, root));
        }
    }
}
