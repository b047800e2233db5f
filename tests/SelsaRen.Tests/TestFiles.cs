/*
 * Locates the repository root from the test assembly's folder, builds Debug output paths and fresh
 * temp folders, and launches built programs under Mono, waiting for them to exit.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace SelsaRen.Tests
{
    /// <summary>
    /// Paths of the built programs and a fresh folder per test.
    /// </summary>
    internal static class TestFiles
    {
        public static readonly string RepoRoot = FindRoot();

        public static string Output(string projectFolder) => Path.Combine(RepoRoot, projectFolder, "bin", "Debug");

        public static string NewFolder()
        {
            // A GUID subfolder under temp\selsaren-tests keeps each call separate; nothing here
            // deletes it afterwards.
            string folder = Path.Combine(Path.GetTempPath(), "selsaren-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Runs a managed program under Mono from the given folder and waits for it.
        /// </summary>
        public static void RunMono(string exe, string workingFolder, params string[] args)
        {
            // Each argument is wrapped in double quotes, so a value with spaces such as
            // name=Decrypt Tool stays one argument.
            var info = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", Array.ConvertAll(args, a => "\"" + a + "\"")))
            {
                WorkingDirectory = workingFolder,
                UseShellExecute = false
            };
            // MONO_IOMAP=all makes Mono match paths case-insensitively and accept backslashes.
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process process = Process.Start(info))
            {
                // There is no timeout and the exit code is ignored; tests judge the result by
                // files, registry values and the log.
                process.WaitForExit();
            }
        }

        private static string FindRoot()
        {
            string folder = Path.GetDirectoryName(typeof(TestFiles).Assembly.Location);
            // Walks up parent folders until one holds SelsaRen.slnx; at the drive root the folder
            // becomes null and Path.Combine throws.
            while (!File.Exists(Path.Combine(folder, "SelsaRen.slnx")))
            {
                folder = Path.GetDirectoryName(folder);
            }
            return folder;
        }
    }
}
