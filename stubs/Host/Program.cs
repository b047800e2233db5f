// Part of the IDE host stand-in: starts it as SSMS or Visual Studio with an add-in.
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net.Configuration;
using System.Windows.Forms;
using SelsaRen.Common.Extensibility.Enums;

namespace SelsaRen.Stubs.Host
{
    internal static class Program
    {
        /// <summary>
        /// Arguments: ide=SSMS|VS ver=14.0 assembly=path\to\addin.dll class=Full.Class.Name
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            var arguments = args.Select(a => a.Split(new[] { '=' }, 2)).ToDictionary(a => a[0].ToLowerInvariant(), a => a[1]);
            var smtp = (SmtpSection)ConfigurationManager.GetSection("system.net/mailSettings/smtp");
            Directory.CreateDirectory(smtp.SpecifiedPickupDirectory.PickupDirectoryLocation);
            Application.EnableVisualStyles();
            Application.Run(new HostForm((IDE)Enum.Parse(typeof(IDE), arguments["ide"], true), new Version(arguments["ver"]),
                Path.GetFullPath(arguments["assembly"]), arguments["class"], ConfigurationManager.AppSettings["Server"]));
        }
    }
}
