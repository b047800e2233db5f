/*
 * Runs the built Registrator.exe under Mono against a throwaway install folder, then checks what
 * it wrote into host folders, the registry and its log file. Each test instance builds its own
 * root folder. It copies the extensibility build output, the package pkgdef and a placeholder
 * Addin.dll into a Decrypt subfolder of that root. RegisterHost then points a host's InstallDir
 * registry value at a folder under the same root. Install and uninstall runs pass the same applog
 * name, so the Log property can find the file those runs write.
 */
using System;
using System.IO;
using Microsoft.Win32;
using Xunit;

namespace SelsaRen.Tests
{
    /// <summary>
    /// The installer run as its users run it: from a copy of its folder, with the host's install
    /// folder registered the way it reads it.
    /// </summary>
    public class RegistratorTests
    {
        /// <summary>
        /// xUnit constructs the class once for each test, so every test gets its own root folder
        /// and no files on disk are shared between tests.
        /// </summary>
        private readonly string m_root = TestFiles.NewFolder();
        private readonly string m_installFolder;
        /// <summary>
        /// A GUID in "N" format is 32 hex digits with no hyphens, so every instance gets a distinct
        /// log file name, and log assertions only see text from this test's runs.
        /// </summary>
        private readonly string m_logName = "reg" + Guid.NewGuid().ToString("N");

        public RegistratorTests()
        {
            // Tests compare the paths the installer writes (Assembly, CodeBase, InstalledPackages,
            // LookInFolders) against this exact folder.
            m_installFolder = Path.Combine(m_root, "Decrypt");
            Directory.CreateDirectory(m_installFolder);
            // Registrator.exe, which Run launches, comes only from this copied output; the other
            // two files below are the only others placed beside it.
            foreach (string file in Directory.GetFiles(TestFiles.Output("SelsaRen.Common.Extensibility")))
            {
                File.Copy(file, Path.Combine(m_installFolder, Path.GetFileName(file)));
            }
            File.Copy(Path.Combine(TestFiles.RepoRoot, "SelsaRen.ZenvoLia_Package", "SelsaRen.ZenvoLia_Package.pkgdef"),
                Path.Combine(m_installFolder, "SelsaRen.ZenvoLia_Package.pkgdef"));
            // The content is irrelevant; the tests pass dll=Addin.dll and check only the full path
            // the installer writes for it.
            File.WriteAllText(Path.Combine(m_installFolder, "Addin.dll"), "add-in");
        }

        /// <summary>
        /// The log sits under LocalApplicationData\SelsaRen\SelsaRenAddinsLogs and takes the
        /// applog= value plus ".log" as its name.
        /// </summary>
        private string Log => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            "SelsaRen", "SelsaRenAddinsLogs", m_logName + ".log");

        /// <summary>
        /// Creates a host folder named product plus version and stores it as InstallDir under the
        /// current user's config key; for example ("VisualStudio", "14.0") gives folder
        /// VisualStudio14.0 and key Software\Microsoft\VisualStudio\14.0_Config.
        /// </summary>
        private string RegisterHost(string product, string version)
        {
            string hostFolder = Path.Combine(m_root, product + version);
            Directory.CreateDirectory(hostFolder);
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey($@"Software\Microsoft\{product}\{version}_Config"))
            {
                key.SetValue("InstallDir", hostFolder);
            }
            return hostFolder;
        }

        private void Run(params string[] args)
        {
            // The working directory is the install folder here; the test below runs from the root
            // instead, to show that paths are resolved from the exe's own folder.
            TestFiles.RunMono(Path.Combine(m_installFolder, "Registrator.exe"), m_installFolder, args);
        }

        [Fact]
        public void Ssms12InstallWritesAddinFileAndSearchPathAndUninstallRemovesIt()
        {
            string host = RegisterHost("SQL Server Management Studio", "12.0");
            string ssmsPkgdef = Path.Combine(host, "ssms.pkgdef");
            File.WriteAllText(ssmsPkgdef, "[$RootKey$]\r\n\"PkgDefSearchPath\"=\"$ApplicationExtensionsFolder$\"\r\n");

            Run("ide=ssms", "ver=12.0", "dll=Addin.dll", "name=Decrypt Tool", "desc=Decrypts objects",
                "classname=SelsaRen.Decrypt.Addin.Addin", "applog=" + m_logName);

            // Both expected file names derive from name=Decrypt Tool with the space turned into a
            // dot: Decrypt.Tool.SsmsLoader.Addin and Decrypt.Tool.pkgdef, both in the install
            // folder.
            string addin = File.ReadAllText(Path.Combine(m_installFolder, "Decrypt.Tool.SsmsLoader.Addin"));
            Assert.Contains("<FriendlyName>Decrypt Tool</FriendlyName>", addin);
            Assert.Contains("<Description>Decrypts objects</Description>", addin);
            // The Assembly element must hold the full path inside the install folder, not the bare
            // dll= value.
            Assert.Contains("<Assembly>" + Path.Combine(m_installFolder, "Addin.dll") + "</Assembly>", addin);
            Assert.Contains("<FullClassName>SelsaRen.Decrypt.Addin.Addin</FullClassName>", addin);
            Assert.Contains("LookInFolders", File.ReadAllText(Path.Combine(m_installFolder, "Decrypt.Tool.pkgdef")));
            Assert.Contains("$ApplicationExtensionsFolder$;" + m_installFolder + ";", File.ReadAllText(ssmsPkgdef));

            // Uninstall gets only op, ide, ver, name and applog; the dll, desc and classname
            // arguments are install-only.
            Run("op=u", "ide=ssms", "ver=12.0", "name=Decrypt Tool", "applog=" + m_logName);

            Assert.DoesNotContain(m_installFolder, File.ReadAllText(ssmsPkgdef));
        }

        [Fact]
        public void Ssms12InstallFromAnotherFolderWritesLookInFoldersBesideTheInstaller()
        {
            string host = RegisterHost("SQL Server Management Studio", "12.0");
            File.WriteAllText(Path.Combine(host, "ssms.pkgdef"), "[$RootKey$]\r\n\"PkgDefSearchPath\"=\"\"\r\n");

            // This run uses the root as working folder and passes no applog, so only the
            // LookInFolders path is checked.
            TestFiles.RunMono(Path.Combine(m_installFolder, "Registrator.exe"), m_root, "ide=ssms", "ver=12.0", "dll=Addin.dll",
                "name=Decrypt Tool", "desc=Decrypts objects", "classname=SelsaRen.Decrypt.Addin.Addin");

            Assert.Contains(m_installFolder, File.ReadAllText(Path.Combine(m_installFolder, "Decrypt.Tool.pkgdef")));
        }

        [Fact]
        public void Vs14InstallCopiesPackagesAndRunsDevenvAndUninstallRemovesThem()
        {
            string host = RegisterHost("VisualStudio", "14.0");
            Directory.CreateDirectory(Path.Combine(host, "Extensions"));
            File.Copy(Path.Combine(TestFiles.Output("stubs/Devenv"), "devenv.exe"), Path.Combine(host, "devenv.exe"));
            // The stub pkgdef is expected under Extensions\SelsaRen\SelsaRenStub, and the package
            // pkgdef under Extensions\SelsaRen followed by the name= value.
            string stubPkgdef = Path.Combine(host, "Extensions", "SelsaRen", "SelsaRenStub", "SelsaRen.Common.Extensibility.Stub.pkgdef");
            string packagePkgdef = Path.Combine(host, "Extensions", "SelsaRen", "Decrypt", "SelsaRen.ZenvoLia_Package.pkgdef");

            Run("ide=vs", "ver=14.0", "dll=Addin.dll", "pkg=SelsaRen.ZenvoLia_Package.pkgdef", "name=Decrypt", "applog=" + m_logName);

            Assert.Contains("\"CodeBase\"=\"" + Path.Combine(m_installFolder, "Addin.dll") + "\"", File.ReadAllText(packagePkgdef));
            Assert.Contains("\"CodeBase\"=\"SelsaRen", File.ReadAllText(stubPkgdef));
            Assert.Equal(new[] { "/updateconfiguration", "/updateconfiguration" }, File.ReadAllLines(Path.Combine(host, "devenv.log")));
            // The Stub.config is found by searching the install folder recursively, and the first
            // match is used; install sets InstalledPackages to the install folder and uninstall
            // empties it.
            string config = Directory.GetFiles(m_installFolder, "*.Stub.config", SearchOption.AllDirectories)[0];
            Assert.Equal("\"InstalledPackages\" = \"" + m_installFolder + "\"", File.ReadAllText(config));

            Run("op=u", "ide=vs", "ver=14.0", "pkg=SelsaRen.ZenvoLia_Package.pkgdef", "name=Decrypt", "applog=" + m_logName);

            Assert.Equal("\"InstalledPackages\" = \"\"", File.ReadAllText(config));
            Assert.False(File.Exists(packagePkgdef));
            Assert.False(File.Exists(stubPkgdef));
            Assert.Equal(3, File.ReadAllLines(Path.Combine(host, "devenv.log")).Length);
        }

        [Fact]
        public void VsUninstallWithoutPkgLeavesOtherAddinsInPlace()
        {
            string host = RegisterHost("VisualStudio", "14.0");
            // A second add-in under the same Extensions\SelsaRen parent; uninstalling without pkg=
            // must delete only the Decrypt folder and leave this file alone.
            string otherPkgdef = Path.Combine(host, "Extensions", "SelsaRen", "Other", "Other.pkgdef");
            Directory.CreateDirectory(Path.GetDirectoryName(otherPkgdef));
            File.WriteAllText(otherPkgdef, "other add-in");
            File.Copy(Path.Combine(TestFiles.Output("stubs/Devenv"), "devenv.exe"), Path.Combine(host, "devenv.exe"));
            Run("ide=vs", "ver=14.0", "dll=Addin.dll", "pkg=SelsaRen.ZenvoLia_Package.pkgdef", "name=Decrypt", "applog=" + m_logName);

            Run("op=u", "ide=vs", "ver=14.0", "name=Decrypt", "applog=" + m_logName);

            Assert.True(File.Exists(otherPkgdef));
            Assert.False(Directory.Exists(Path.Combine(host, "Extensions", "SelsaRen", "Decrypt")));
        }

        [Fact]
        public void VsWithoutItsConfigKeyIsNotInstalledIntoSsms()
        {
            // No RegisterHost call is made for VisualStudio 12.0, so there is no InstallDir; only
            // an ssms_13.0 app entry under HKLM points into an ssms13 folder, with WOW6432Node
            // inserted on 64-bit systems.
            string ssms = Path.Combine(m_root, "ssms13");
            Directory.CreateDirectory(Path.Combine(ssms, "Extensions"));
            string appKey = $@"Software\{(Environment.Is64BitOperatingSystem ? @"WOW6432Node\" : string.Empty)}Microsoft\AppEnv\14.0\Apps\ssms_13.0";
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(appKey))
            {
                key.SetValue("StubExePath", Path.Combine(ssms, "Ssms.exe"));
            }
            // The finally removes the HKLM key even if Run throws, so the entry cannot affect
            // later tests.
            try
            {
                Run("ide=vs", "ver=12.0", "dll=Addin.dll", "pkg=SelsaRen.ZenvoLia_Package.pkgdef", "name=Decrypt", "applog=" + m_logName);
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(appKey);
            }

            // The log text is matched verbatim, spelling included.
            Assert.Contains("VS(12.0) hostIntallDir is not found", File.ReadAllText(Log));
            Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(ssms, "Extensions")));
        }

        [Fact]
        public void Ssms13InstallSetsSkipLoadingForThePackage()
        {
            string host = RegisterHost("SQL Server Management Studio", "13.0");
            Directory.CreateDirectory(Path.Combine(host, "Extensions"));

            Run("ide=ssms", "ver=13.0", "dll=Addin.dll", "pkg=SelsaRen.ZenvoLia_Package.pkgdef", "name=Decrypt", "applog=" + m_logName);

            // SkipLoading is expected as the integer 1 under the Packages subkey named by this
            // GUID in the current user's SSMS 13.0 settings.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(
                @"SOFTWARE\Microsoft\SQL Server Management Studio\13.0\Packages\{2633e3ed-2971-4602-a052-9a1e612a7d37}"))
            {
                Assert.Equal(1, key.GetValue("SkipLoading"));
            }
        }

        /// <summary>
        /// Each case leaves out one required argument: the first omits ver=, the second omits dll=;
        /// the third value is the expected log message.
        /// </summary>
        [Theory]
        [InlineData("ide=vs", "dll=Addin.dll", "Versions list is empty")]
        [InlineData("ide=vs", "ver=14.0", "Inst dll not found in install dir")]
        public void ArgumentErrorIsLoggedAndNothingIsInstalled(string ide, string other, string error)
        {
            string host = RegisterHost("VisualStudio", "14.0");
            Directory.CreateDirectory(Path.Combine(host, "Extensions"));

            Run(ide, other, "pkg=SelsaRen.ZenvoLia_Package.pkgdef", "name=Decrypt", "applog=" + m_logName);

            Assert.Contains("ERROR SelsaRenRegistrator", File.ReadAllText(Log));
            Assert.Contains(error, File.ReadAllText(Log));
            // Any argument error must leave the host's Extensions folder empty.
            Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(host, "Extensions")));
        }
    }
}
