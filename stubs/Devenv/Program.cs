// Stand-in for Visual Studio's devenv.exe (a host program that is not rebuilt): it records the
// arguments it was started with, one run per line, in devenv.log beside itself.
using System;
using System.IO;

namespace SelsaRen.Stubs.Devenv
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            string folder = Path.GetDirectoryName(typeof(Program).Assembly.Location);
            File.AppendAllText(Path.Combine(folder, "devenv.log"), string.Join(" ", args) + Environment.NewLine);
        }
    }
}
