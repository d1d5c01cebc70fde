/*
 * Plays the update server for tests on a loopback port with HttpListener. The constructor picks a
 * free port, starts listening and runs ServeAsync in the background. Publish fills Routes with
 * file bytes and a JSON manifest, and ServeAsync answers each request from Routes, or with 404,
 * until Dispose closes the listener.
 */
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace JXAutoUpdate.Tests
{
    /// <summary>
    /// Plays the update server on loopback: Routes maps a path such as "pc/files/a.txt" to the bytes served there.
    /// </summary>
    internal sealed class UpdateServer : IDisposable
    {
        private readonly HttpListener listener = new();
        /// <summary>
        /// Keys carry no leading slash; tests may change or remove entries after Publish to fake
        /// bad or missing files.
        /// </summary>
        public Dictionary<string, byte[]> Routes { get; } = new();
        public string Host { get; }

        public UpdateServer()
        {
            // Port 0 lets the system pick a free port; the probe is stopped so that HttpListener
            // can bind the same port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Host = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}";
            probe.Stop();
            listener.Prefixes.Add(Host + "/");
            listener.Start();
            // Runs in the background without being awaited; the loop ends when Dispose closes the
            // listener.
            Task.Run(ServeAsync);
        }

        /// <summary>
        /// Serves each file at pc/files/path and lists it in the manifest with its size and lower-case SHA-256.
        /// </summary>
        public void Publish(string version, params (string Path, string Content)[] files)
        {
            using var sha256 = SHA256.Create();
            var entries = files.Select(file =>
            {
                var bytes = Encoding.UTF8.GetBytes(file.Content);
                Routes["pc/files/" + file.Path] = bytes;
                // The 32-byte hash becomes 64 lower-case hex characters once BitConverter's dashes
                // are removed.
                var hash = BitConverter.ToString(sha256.ComputeHash(bytes)).Replace("-", "").ToLowerInvariant();
                return new { path = file.Path, resourcePath = "pc/files/" + file.Path, size = bytes.Length, sha256 = hash };
            }).ToList();
            // Files are listed in argument order. A second Publish replaces the manifest but
            // leaves earlier file routes in place.
            Routes["pc/resource-manifest.json"] = JsonSerializer.SerializeToUtf8Bytes(new { version, files = entries });
        }

        private async Task ServeAsync()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                // GetContextAsync throws once the listener is closed, which ends the loop.
                try { context = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                // AbsolutePath "/pc/files/a.txt" becomes the key "pc/files/a.txt"; any query
                // string is not part of it.
                if (Routes.TryGetValue(context.Request.Url.AbsolutePath.TrimStart('/'), out var body))
                    await context.Response.OutputStream.WriteAsync(body, 0, body.Length);
                else context.Response.StatusCode = 404;
                // Closing sends the response, with status 200 unless it was set to 404.
                context.Response.Close();
            }
        }

        public void Dispose() => listener.Close();

        public static string TempDir()
        {
            // The "N" format gives 32 hex digits with no dashes, so each call makes a new folder;
            // the folders are not deleted.
            var path = Path.Combine(Path.GetTempPath(), "galdelix-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
