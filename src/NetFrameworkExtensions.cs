using System.Diagnostics;

namespace JXAutoUpdate
{
    /// <summary>
    /// Members of newer .NET that the launcher calls and net48 lacks.
    /// </summary>
    internal static class NetFrameworkExtensions
    {
        extension(Environment)
        {
            public static string? ProcessPath => Process.GetCurrentProcess().MainModule?.FileName;
        }

        extension(Math)
        {
            public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
        }

        extension(TextBox textBox)
        {
            // net48's TextBox has no placeholder, so the text is not kept.
            public string PlaceholderText { get => string.Empty; set { } }
        }
    }
}
