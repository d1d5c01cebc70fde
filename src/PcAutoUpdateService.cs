using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text.Json;

namespace JXAutoUpdate
{
    /// <summary>
    /// Defaults mean a manifest without these fields deserializes to empty values, not null.
    /// </summary>
    internal sealed class PcUpdateManifest
    {
        public string Version { get; init; } = string.Empty;
        public List<PcUpdateFile> Files { get; init; } = new();
    }

    internal sealed class PcUpdateFile
    {
        public string Path { get; init; } = string.Empty;
        public string ResourcePath { get; init; } = string.Empty;
        public long Size { get; init; }
        public string Sha256 { get; init; } = string.Empty;
        /// <summary>
        /// Null when no download address is given.
        /// </summary>
        public Uri? DownloadUrl { get; init; }
    }

    internal sealed record PcUpdateProgress(int Current, int Total, string FileName);
}
