using System.Diagnostics;
using System.Reflection;
using JXAutoUpdate.Properties;

namespace JXAutoUpdate.Tests
{
    /// <summary>
    /// Reaches the launcher's private controls and handlers the way a click would, and makes game folders.
    /// </summary>
    internal static class FormHelpers
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static T Field<T>(object target, string name) => (T)target.GetType().GetField(name, Members)!.GetValue(target)!;

        public static void SetField(object target, string name, object value) => target.GetType().GetField(name, Members)!.SetValue(target, value);

        public static object? Call(object target, string name, params object?[] arguments) =>
            target.GetType().GetMethod(name, Members)!.Invoke(target, arguments);

        /// <summary>
        /// A MainForm as the launcher builds it, whose game folder (GAME_PATH) is gamePath.
        /// </summary>
        public static MainForm LauncherIn(string gamePath, string host = "")
        {
            Settings.Default["GAME_PATH"] = gamePath;
            Settings.Default["HOST_MAIN_SERVER"] = host;
            return new MainForm(preview: true);
        }

        /// <summary>
        /// A Game.exe that appends its arguments to Game.log in its working directory, as the game stand-in does.
        /// </summary>
        public static void WriteGame(string gamePath)
        {
            var game = Path.Combine(gamePath, "Game.exe");
            File.WriteAllText(game, "#!/bin/sh\necho \"$@\" >> Game.log\n");
            Process.Start("chmod", $"+x \"{game}\"")!.WaitForExit();
        }

        public static string ReadGameLog(string gamePath)
        {
            var log = Path.Combine(gamePath, "Game.log");
            for (int i = 0; i < 100 && !File.Exists(log); i++) Thread.Sleep(100);
            Thread.Sleep(100);
            return File.ReadAllText(log).Trim();
        }

        /// <summary>
        /// Starts a launcher task with no synchronization context, because Mono's WinForms context posts to the
        /// first thread that made a control, and pumps this thread's messages until the task ends, so that the
        /// launcher's Invoke calls are served.
        /// </summary>
        public static void Pump(Func<Task> start)
        {
            SynchronizationContext.SetSynchronizationContext(null);
            var task = start();
            while (!task.IsCompleted) Application.DoEvents();
            task.GetAwaiter().GetResult();
        }
    }
}
