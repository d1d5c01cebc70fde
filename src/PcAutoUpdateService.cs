/*
 * Brings files under a client folder in line with a JSON manifest from an update host.
 * FetchManifestAsync reads the manifest, and SelectFiles splits its entries into .pak files,
 * treated as optional, and the rest. GetPendingFilesAsync keeps the entries whose local copy is
 * missing or differs in size or SHA-256, and ApplyAsync or ApplyOptionalAsync fetch them one by
 * one through DownloadAsync, which verifies each file before replacing the target. Finishing the
 * optional set writes the manifest version into a marker file, which IsOptionalVersionComplete
 * compares against later manifests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text.Json;

namespace JXAutoUpdate
{
    /// <summary>
    /// Properties missing from the JSON keep their initializers, so a manifest without a files
    /// array yields an empty list.
    /// </summary>
    internal sealed class PcUpdateManifest
    {
        public string Version { get; init; } = string.Empty;
        public List<PcUpdateFile> Files { get; init; } = new();
    }

    internal sealed class PcUpdateFile
    {
        /// <summary>
        /// Path is relative to the client root; ResourcePath is appended to the host only when
        /// DownloadUrl is null.
        /// </summary>
        public string Path { get; init; } = string.Empty;
        public string ResourcePath { get; init; } = string.Empty;
        public long Size { get; init; }
        public string Sha256 { get; init; } = string.Empty;
        public Uri? DownloadUrl { get; init; }
    }

    /// <summary>
    /// Current is 1-based, so the third of ten files reports (3, 10, path).
    /// </summary>
    internal sealed record PcUpdateProgress(int Current, int Total, string FileName);

    /// <summary>
    /// Speaks the update server's protocol: the manifest lies at {host}/pc/resource-manifest.json, and
    /// a file is fetched from its DownloadUrl or else from {host}/{ResourcePath}.
    /// </summary>
    internal static class PcUpdateClient
    {
        private const string OPTIONAL_VERSION_FILE_JSON = "_optional_version.json";
        private static readonly HttpClient Http = new();
        /// <summary>
        /// Maps JSON names such as "sha256", "resourcePath" and "downloadUrl" onto the PascalCase
        /// properties.
        /// </summary>
        private static readonly JsonSerializerOptions JsonOptions = new() { PropertyNamingPolicy = JsonNamingPolicy.CamelCase };

        public static async Task<PcUpdateManifest> FetchManifestAsync(string host, CancellationToken token)
        {
            using var response = await Http.GetAsync($"{host}/pc/resource-manifest.json", token);
            response.EnsureSuccessStatusCode();
            using var stream = await response.Content.ReadAsStreamAsync();
            // A body of literal JSON null yields an empty manifest instead of null.
            return await JsonSerializer.DeserializeAsync<PcUpdateManifest>(stream, JsonOptions, token) ?? new PcUpdateManifest();
        }

        /// <summary>
        /// Only the extension decides, case-insensitively, so "data/x.PAK" counts as optional.
        /// </summary>
        public static bool IsOptionalPak(PcUpdateFile file) => file.Path.EndsWith(".pak", StringComparison.OrdinalIgnoreCase);

        public static List<PcUpdateFile> SelectFiles(PcUpdateManifest manifest, bool optional) =>
            manifest.Files.Where(file => IsOptionalPak(file) == optional).ToList();

        /// <summary>
        /// The files whose copy under clientRoot is missing or differs in size or SHA-256.
        /// </summary>
        public static Task<List<PcUpdateFile>> GetPendingFilesAsync(List<PcUpdateFile> files, string clientRoot,
            CancellationToken token, IProgress<PcUpdateProgress>? progress = null) => Task.Run(() =>
        {
            var pending = new List<PcUpdateFile>();
            for (int i = 0; i < files.Count; i++)
            {
                token.ThrowIfCancellationRequested();
                progress?.Report(new PcUpdateProgress(i + 1, files.Count, files[i].Path));
                if (!Matches(Path.Combine(clientRoot, files[i].Path), files[i])) pending.Add(files[i]);
            }
            return pending;
        }, token);

        public static async Task ApplyAsync(string clientRoot, List<PcUpdateFile> files, string host,
            IProgress<PcUpdateProgress> progress, CancellationToken token)
        {
            // Sequential; the first failing download throws out of the loop, leaving earlier files
            // replaced and later ones untouched.
            for (int i = 0; i < files.Count; i++)
            {
                progress.Report(new PcUpdateProgress(i + 1, files.Count, files[i].Path));
                await DownloadAsync(clientRoot, files[i], host, token);
            }
        }

        public static bool IsOptionalVersionComplete(PcUpdateManifest manifest, string clientRoot)
        {
            var versionFile = Path.Combine(clientRoot, OPTIONAL_VERSION_FILE_JSON);
            // A missing marker counts as incomplete; otherwise the trimmed text must equal the
            // version exactly.
            return File.Exists(versionFile) && File.ReadAllText(versionFile).Trim() == manifest.Version;
        }

        /// <summary>
        /// A PAK that fails is counted and the others go on; returns how many remain.
        /// </summary>
        public static async Task<int> ApplyOptionalAsync(PcUpdateManifest manifest, string clientRoot, string host,
            Action<string> report, CancellationToken token)
        {
            var pending = await GetPendingFilesAsync(SelectFiles(manifest, true), clientRoot, token);
            int remaining = 0;
            for (int i = 0; i < pending.Count; i++)
            {
                report($"Đang tải PAK tùy chọn ({i + 1}/{pending.Count}): {pending[i].Path}");
                try
                {
                    await DownloadAsync(clientRoot, pending[i], host, token);
                }
                catch (Exception) when (!token.IsCancellationRequested)
                {
                    remaining++;
                }
            }
            // Five pending PAKs with one failure return 1 and leave the marker unwritten, so the
            // completeness check stays false and a later run re-downloads only the failed file.
            if (remaining == 0) File.WriteAllText(Path.Combine(clientRoot, OPTIONAL_VERSION_FILE_JSON), manifest.Version);
            return remaining;
        }

        /// <summary>
        /// Downloads beside the target and replaces it only when size and SHA-256 match the manifest.
        /// </summary>
        private static async Task DownloadAsync(string clientRoot, PcUpdateFile file, string host, CancellationToken token)
        {
            var target = Path.Combine(clientRoot, file.Path);
            var download = target + ".download";
            Directory.CreateDirectory(Path.GetDirectoryName(target)!);
            // ResponseHeadersRead streams the body to disk rather than buffering the whole file in
            // memory.
            using (var response = await Http.GetAsync(file.DownloadUrl ?? new Uri($"{host}/{file.ResourcePath}"), HttpCompletionOption.ResponseHeadersRead, token))
            {
                response.EnsureSuccessStatusCode();
                using var output = File.Create(download);
                await (await response.Content.ReadAsStreamAsync()).CopyToAsync(output, 81920, token);
            }
            // The braces above close the output stream before this check, so the hash covers the
            // fully written file.
            if (!Matches(download, file))
            {
                File.Delete(download);
                throw new InvalidDataException($"{file.Path}: kích thước hoặc SHA-256 không khớp với manifest");
            }
            // File.Move without overwrite fails when the target exists, hence the delete first.
            if (File.Exists(target)) File.Delete(target);
            File.Move(download, target);
        }

        private static bool Matches(string path, PcUpdateFile file)
        {
            if (!File.Exists(path) || new FileInfo(path).Length != file.Size) return false;
            using var stream = File.OpenRead(path);
            using var sha256 = SHA256.Create();
            // BitConverter gives dash-separated uppercase hex; removing the dashes leaves 64
            // characters, compared ignoring case with the manifest value.
            var hash = BitConverter.ToString(sha256.ComputeHash(stream)).Replace("-", "");
            return hash.Equals(file.Sha256, StringComparison.OrdinalIgnoreCase);
        }
    }
}
