/*
 * Installs or removes an add-in package for one of two hosts, VS or SSMS, across one or more host
 * versions, driven by key=value command-line arguments. Main parses the arguments into static
 * fields, sets the log names and checks the required files with VerifyArguments. It then fills the
 * version map and calls DeployAndRegisterAddin. For each version, that method finds the host's
 * install folder, copies pkgdef files into its Extensions folder and runs the host's registration,
 * or hands SSMS 11.0 and 12.0 to DeploySSMSAddin, which writes .Addin XML and edits ssms.pkgdef. A
 * stub dll is shared under Program Files, and a config file beside it lists the install folders
 * using it, so the stub is removed only when that list empties.
 */
using System;
using System.IO;
using System.Reflection;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;

using Microsoft.Win32;
namespace SelsaRen.Common.Extensibility
{
    /// <summary>
    /// Every member is static. Main writes the fields once, and the deployment methods then read
    /// them, so nothing below works before Main has parsed its arguments.
    /// </summary>
    internal class Registrator
    {
        #region Fields

        /// <summary>
        /// Chosen by "ide=vs" or "ide=ssms". VS is the first member, so it is also the value of
        /// s_host when no ide argument is given.
        /// </summary>
        private enum Host
        {
            VS,
            SSMS
        }
        /// <summary>
        /// Nothing reads this list.
        /// </summary>
        private static string[] s_extensibilityDllsNames = { "SelsaRen.Common.Extensibility.dll" };
        /// <summary>
        /// Set by "name". It is required on install and appears in the log prefix, in the SSMS XML
        /// FriendlyName and in the SSMS pkgdef and .Addin file names, with spaces turned into dots.
        /// </summary>
        private static string s_addinName = string.Empty;
        private static string s_addinVersion = string.Empty;
        /// <summary>
        /// Stays true unless the arguments contain "op=u".
        /// </summary>
        private static bool s_isInstall = true;
        private static Host s_host;
        /// <summary>
        /// The raw "ver" value, for example "14.0|15.0". VerifyArguments tests it with Contains, so
        /// a version counts when it appears anywhere in this text.
        /// </summary>
        private static string s_hostVersionNumber = string.Empty;
        /// <summary>
        /// The '|'-separated parts of the "ver" value. It stays null when no ver argument is given,
        /// and VerifyArguments rejects that case. DeployAndRegisterAddin handles these versions one
        /// at a time.
        /// </summary>
        private static List<string> s_hostVersionNumberList;
        /// <summary>
        /// Folder of this executable. Relative dll, pkg, stubdll and stubpkg names are resolved
        /// against it, and it is the entry added to or removed from the stub config file.
        /// </summary>
        private static string s_installDirPath = string.Empty;
        /// <summary>
        /// Names the add-in folder under Extensions\SelsaRen and the add-in value under the Exp
        /// EnabledExtensions key. It defaults to the last part of s_installDirPath, and
        /// "pkgdefdirname" can replace it.
        /// </summary>
        private static string s_installDirName = string.Empty;

        // Stub and addin files dlls
        private static string s_stubDllPath = string.Empty;
        /// <summary>
        /// Can be replaced by "stubdll". After parsing, it is combined with the install folder into
        /// s_stubDllPath. Its file name also names the shared copy and, through GetPathLastPart,
        /// the config file beside that copy.
        /// </summary>
        private static string s_stubDllName = "SelsaRen.Common.Extensibility.Stub.dll";
        /// <summary>
        /// Set from "dll" and combined with the install folder. Path.Combine returns the value
        /// unchanged when it is already rooted. It becomes the CodeBase in the add-in pkgdef and
        /// the Assembly entry of the SSMS XML.
        /// </summary>
        private static string s_addinDllPath = string.Empty;
        private static string s_addinDllName = string.Empty;

        // Stub and addin pkgdef dlls
        private static string s_stubPkgdefName = "SelsaRen.Common.Extensibility.Stub.pkgdef";
        private static string s_stubPkgdefPath = string.Empty;
        /// <summary>
        /// Set from "pkg" and combined with the install folder. Its file name is kept when the file
        /// is copied under the host's extensions folder.
        /// </summary>
        private static string s_addinPkgDefPath = string.Empty;

        /// <summary>
        /// Same folder as s_installDirPath. The SSMS 11.0/12.0 path writes its pkgdef and .Addin
        /// files here and adds this folder to PkgDefSearchPath. Uninstall removes the same text, so
        /// it has to run from the same folder as the install did.
        /// </summary>
        private static string XML_FILE_PATH_PKGDEF = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        /// <summary>
        /// Relative path. DeploySSMSAddin combines it with the CommonApplicationData folder only
        /// when the ssms.pkgdef update reports an error.
        /// </summary>
        private static string XML_FILE_PATH_PROGRAM_DATA = @"Microsoft\MSEnvShared\AddIns";

        private static string s_appDataAddinFolderName = string.Empty;
        private static string s_appDataAddinLogFileName = string.Empty;
        /// <summary>
        /// Replaces ".dll" when the stub config file is named. For example, "X.Stub.dll" gives
        /// "X.Stub.config" in the same folder.
        /// </summary>
        private static string s_configFileExtension = ".config";
        private static string s_configFileName = "selsarenextensions" + s_configFileExtension;
        private static string s_StubTypeString = "Stub";
        private static string s_InstTypeString = "Inst";
        /// <summary>
        /// Overwritten in Main. Logging done before that point uses this folder and "SelsaRen.log".
        /// </summary>
        private static string s_logFilePath = @"SelsaRen";
        private static string s_logFileName = @"SelsaRen.log";
        /// <summary>
        /// Prefix written before every log message. Main replaces it once the add-in name and
        /// version are known.
        /// </summary>
        private static string s_logCommonText = @"SelsaRen";
        
        /// <summary>
        /// Set by "exp". It moves the extensions folder to the per-user Exp folder, adds
        /// "/rootsuffix Exp" to the host call, and adds or removes values under the Exp
        /// EnabledExtensions key.
        /// </summary>
        private static bool s_isExpInstance = false;
        private static string s_description = string.Empty;
        private static string s_ssmsFullClassName = string.Empty;
        /// <summary>
        /// Key of the single entry in the stub config file, written as "InstalledPackages" =
        /// "C:\a;C:\b". The reader and the writer both build their regex from this string.
        /// </summary>
        private static string s_installedPackagesString = "InstalledPackages";
        private static bool s_deletePkgDefFromInstall = true;

        /// <summary>
        /// Nothing compares this to args.Length.
        /// </summary>
        private const int s_argsCount = 11;

        private static Guid s_guidStubDll;
        private static Guid s_guidInstDll;

        // VS version number to vs version
        private static Dictionary<string, string> s_versionNumberToVersion;

        /// <summary>
        /// Loaded once by InitializeLogging and kept for the whole run. s_LoggerType is looked up
        /// again on every log call.
        /// </summary>
        private static Assembly s_loggingAsm = null;
        private static Type s_LoggerType = null;

        /// <summary>
        /// Placeholders {0} to {3} take the add-in name, description, add-in dll path and full
        /// class name in DeploySSMSAddin. The values are inserted as they are.
        /// </summary>
        private const string SSMS_XML_TEMPLATE = "<?xml version=\"1.0\" encoding=\"utf-8\" standalone=\"no\"?>\r\n" +
            "<Extensibility xmlns=\"http://schemas.microsoft.com/AutomationExtensibility\">\r\n" +
            "\t<HostApplication>\r\n" +
            "\t\t<Name>Microsoft SQL Server Management Studio</Name>\r\n" +
            "\t\t<Version>*</Version>\r\n" +
            "\t</HostApplication>\r\n" +
            "\t<Addin>\r\n" +
            "\t\t<FriendlyName>{0}</FriendlyName>\r\n" +
            "\t\t<Description>{1}</Description>\r\n" +
            "\t\t<Assembly>{2}</Assembly>\r\n" +
            "\t\t<FullClassName>{3}</FullClassName>\r\n" +
            "\t\t<LoadBehavior>1</LoadBehavior>\r\n" +
            "\t\t<CommandPreload>0</CommandPreload>\r\n" +
            "\t\t<CommandLineSafe>0</CommandLineSafe>\r\n" +
            "\t</Addin>\r\n" +
            "</Extensibility>";
        #endregion

        #region Methods
        /// <summary>
        /// Each argument is "key=value", with the key matched ignoring case, and keys that no case
        /// below handles are passed over. For example, "ide=vs ver=14.0|15.0 dll=A.dll pkg=A.pkgdef
        /// name=Tool applog=tool" installs for two versions. Anything thrown is caught once at the
        /// end and logged as "main_exc". A throw during parsing or verification therefore ends the
        /// run before any file or registry change.
        /// </summary>
        static void Main(string[] args)
        {
            try
            {
                s_installDirPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                s_installDirName = GetPathLastPart(s_installDirPath);

                string[] commandTokens;
                foreach (string command in args)
                {
                    // Splits on every '=', so "desc=a=b" gives three parts. A part count other
                    // than two is only logged, and the switch below still runs on the first parts.
                    commandTokens = command.Split('=');
                    if (commandTokens.Length != 2)
                    {
                        LogInfo(string.Format("Unrecognized command: {0}. Command ignored.", command));
                    }
                    switch (commandTokens[0].ToLower())
                    {
                        case "op":
                            {
                                // Only "u" selects uninstall. Any other op value leaves the
                                // default install.
                                if (commandTokens[1].ToLower().Equals("u"))
                                {
                                    s_isInstall = false;
                                }
                            }
                            break;
                        case "ide":
                            {
                                if (commandTokens[1].ToLower().Equals("vs"))
                                {
                                    s_host = Host.VS;
                                }
                                else if (commandTokens[1].ToLower().Equals("ssms"))
                                {
                                    s_host = Host.SSMS;
                                }
                                else
                                {
                                    // Any ide value other than vs or ssms throws, and the catch at
                                    // the end of Main stops the run.
                                    throw new Exception("Unrecognized host");
                                }
                            }
                            break;
                        case "ver":
                            {
                                s_hostVersionNumber = commandTokens[1];
                                // For example, "ver=11.0|13.0" gives the list ["11.0", "13.0"].
                                // The parts are kept as given, so they must match the keys of
                                // s_versionNumberToVersion exactly.
                                s_hostVersionNumberList = s_hostVersionNumber.Split('|').ToList();
                            }
                            break;
                        case "stubdll":
                            {
                                s_stubDllName = commandTokens[1];
                            }
                            break;
                        case "stubpkg":
                            {
                                s_stubPkgdefName = commandTokens[1];
                            }
                            break;
                        case "dll":
                            {
                                s_addinDllPath = commandTokens[1];
                                // For example, "dll=A.dll" becomes "<install folder>\A.dll".
                                s_addinDllPath = Path.Combine(s_installDirPath, s_addinDllPath);
                            }
                            break;
                        case "pkg":
                            {
                                s_addinPkgDefPath = commandTokens[1];
                                s_addinPkgDefPath = Path.Combine(s_installDirPath, s_addinPkgDefPath);
                            }
                            break;
                        case "appdir":
                            {
                                s_appDataAddinFolderName = commandTokens[1];
                            }
                            break;
                        case "applog":
                            {
                                s_appDataAddinLogFileName = commandTokens[1];
                            }
                            break;
                        case "name":
                            {
                                s_addinName = commandTokens[1];
                            }
                            break;
                        case "addinver":
                            {
                                s_addinVersion = commandTokens[1];
                            }
                            break;
                        case "exp":
                            {
                                // This case never reads a value, so a bare "exp" logs the
                                // unrecognized-command message and still sets the flag. The SSMS
                                // check sees only a host set by earlier arguments, so "ide=ssms"
                                // placed after "exp" does not trigger it.
                                s_isExpInstance = true;
                                if (s_host == Host.SSMS)
                                {
                                    throw new Exception("Exp Instance is not supported for SSMS!!!");
                                }
                            }
                            break;

                        case "desc":
                            {
                                s_description = commandTokens[1];
                            }
                            break;

                        case "classname":
                            {
                                s_ssmsFullClassName = commandTokens[1];
                            }
                            break;
                        case "pkgdefdirname":
                            {
                                // An empty value keeps the default folder name taken from the
                                // install folder.
                                if (!string.IsNullOrEmpty(commandTokens[1]))
                                {
                                    s_installDirName = commandTokens[1];
                                }
                            }
                            break;
                        case "delpkgdefs":
                            {
                                // Only the literal "false" (case- and space-insensitive) changes
                                // this. Nothing reads the flag.
                                if (!string.IsNullOrEmpty(commandTokens[1]) && commandTokens[1].ToLower().Trim().Equals("false"))
                                {
                                    s_deletePkgDefFromInstall = false;
                                }
                            }
                            break;
                    }
                }
                // Built only after the loop, so "stubdll" and "stubpkg" may appear anywhere in the
                // argument list.
                s_stubDllPath = Path.Combine(s_installDirPath, s_stubDllName);
                s_stubPkgdefPath = Path.Combine(s_installDirPath, s_stubPkgdefName);

                // Relative path. InitializeLogging places it under the LocalApplicationData
                // folder.
                s_logFilePath = @"SelsaRen\SelsaRenAddinsLogs";

                // An absent applog argument leaves an empty name, which becomes ".log". "tool"
                // becomes "tool.log", and "tool.log" is kept. Because the name now differs from
                // the logger's current one, the next log call reconfigures the logger.
                s_logFileName = s_appDataAddinLogFileName;
                if (!s_logFileName.EndsWith(".log"))
                {
                    s_logFileName += ".log";
                }
                s_logCommonText = string.Format("SelsaRenRegistrator({0}), {1}({2})",
                        Assembly.GetExecutingAssembly().GetName().Version.ToString(),
                        s_addinName,
                        s_addinVersion);
                LogInfo("Command-line arguments successfully parsed");
                // Runs before the version map is filled or anything on disk changes, so a missing
                // file aborts the whole run.
                VerifyArguments();

                // Depends on s_host, so it has to follow parsing.
                FillVersionNumberDict();

                if (s_isInstall)
                {
                    LogInfo("Deployment begun...");
                }
                else
                {
                    LogInfo("Uninstall begun...");
                }
                // The returned flag is not read here. Failures inside it have already been logged
                // per version.
                DeployAndRegisterAddin();

                if (s_isInstall)
                {
                    LogInfo("Deployment finished");
                }
                else
                {
                    LogInfo("Uninstall finished");
                }
            }
            catch (Exception e)
            {
                LogException("main_exc", e);
            }
        }
        /// <summary>
        /// On uninstall, only the version list must exist. On install, the add-in dll and name are
        /// always required, SSMS 11.0/12.0 also need a description and class name, and VS or SSMS
        /// 13.0 also need the stub dll, stub pkgdef and add-in pkgdef on disk. Each failed check
        /// throws with its message for Main to log.
        /// </summary>
        private static void VerifyArguments()
        {
            if (s_hostVersionNumberList == null)
            {
                throw new Exception("Versions list is empty");
            }
            if (s_isInstall)
            {
                if (string.IsNullOrEmpty(s_addinDllPath) || !File.Exists(s_addinDllPath))
                {
                    throw new Exception("Inst dll not found in install dir: " + s_addinDllPath);
                }

                if (string.IsNullOrEmpty(s_addinName))
                {
                    throw new Exception("Addin name not set");
                }

                if (s_host == Host.SSMS)
                {
                    // The test uses Contains on the raw ver text, so "ver=11.0|13.0" triggers both
                    // this block and the stub checks below.
                    if (s_hostVersionNumber.Contains("11.0") || s_hostVersionNumber.Contains("12.0"))
                    {
                        if (string.IsNullOrEmpty(s_description))
                        {
                            throw new Exception("Description not set");
                        }
                        if (string.IsNullOrEmpty(s_ssmsFullClassName))
                        {
                            throw new Exception("Full class name not set");
                        }
                    }
                }

                // A "ver" value for SSMS that lacks "13.0", such as "14.0" alone, skips these file
                // checks.
                if ((s_host == Host.SSMS && s_hostVersionNumber.Contains("13.0")) || s_host == Host.VS)
                {
                    if (string.IsNullOrEmpty(s_stubDllPath) || !File.Exists(s_stubDllPath))
                    {
                        throw new Exception("Stub dll not found in install dir: " + s_stubDllPath);
                    }
                    if (string.IsNullOrEmpty(s_stubPkgdefPath) || !File.Exists(s_stubPkgdefPath))
                    {
                        throw new Exception("Stub pkgdef file not found in install dir: " + s_stubPkgdefPath);
                    }
                    if (string.IsNullOrEmpty(s_addinPkgDefPath) || !File.Exists(s_addinPkgDefPath))
                    {
                        throw new Exception("Inst pkgdef file not found in install dir: " + s_addinPkgDefPath);
                    }
                }
            }
        }
        /// <summary>
        /// Cleared and rebuilt on every call, so the map holds only the current host's versions.
        /// Under VS the keys are 10.0, 11.0, 12.0, 14.0 and 15.0. Under SSMS they are 11.0 to 14.0.
        /// For example, "13.0" requested for VS finds no key and is skipped later.
        /// </summary>
        private static void FillVersionNumberDict()
        {
            if (s_versionNumberToVersion == null)
            {
                s_versionNumberToVersion = new Dictionary<string, string>();
            }
            s_versionNumberToVersion.Clear();
            if (s_host == Host.VS)
            {
                s_versionNumberToVersion.Add("10.0", "2010");
                s_versionNumberToVersion.Add("11.0", "2012");
                s_versionNumberToVersion.Add("12.0", "2013");
                s_versionNumberToVersion.Add("14.0", "2015");
                s_versionNumberToVersion.Add("15.0", "2017");
            }
            else
            {
                s_versionNumberToVersion.Add("11.0", "110");
                s_versionNumberToVersion.Add("12.0", "120");
                s_versionNumberToVersion.Add("13.0", "130");
                s_versionNumberToVersion.Add("14.0", "140");
            }
        }
        /// <summary>
        /// Reads the whole file and loads the assembly from those bytes, so the loaded assembly
        /// does not keep the file open. That lets the stub copy be deleted and overwritten right
        /// after its version is read. Each call loads a fresh copy. Failures are logged and give
        /// null.
        /// </summary>
        private static Assembly LoadAssembly(string asmPath)
        {
            try
            {
                return Assembly.Load(File.ReadAllBytes(asmPath));
            }
            catch (Exception e)
            {
                LogException("Load assembly from byte", e);
                return null;
            }
        }
        /// <summary>
        /// Returns the last path segment. "C:\a\b\" trims to "C:\a\b", has parent "C:\a", and gives
        /// "b". "C:\a\f.pkgdef" gives "f.pkgdef". Null or empty input gives an empty string, and an
        /// exception gives null. Replace removes every occurrence of the parent text, not only the
        /// leading one.
        /// </summary>
        private static string GetPathLastPart(string path)
        {
            try
            {
                string pathLastPart = string.Empty;
                if (!string.IsNullOrEmpty(path))
                {
                    // Trailing separators are trimmed first so a folder path ending in '\' still
                    // yields its own parent rather than itself.
                    string parentDir = Path.GetDirectoryName(path.TrimEnd('\\').TrimEnd('/'));
                    pathLastPart = path.Replace(parentDir, "").Trim('\\').Trim('/');
                }
                return pathLastPart;
            }
            catch (Exception e)
            {
                LogException("GetPathLastPart", e);
                return null;
            }
        }
        /// <summary>
        /// Find stub or inst dll for selected host and host version
        /// </summary>
        /// <param name="host"></param>
        /// <param name="hostVersion"></param>
        /// <returns></returns>
        private static string GetPkgDllPath(string dirPath, string host, string hostVersion, string dllTypeString, ref Guid packageGuid)
        {
            string dllPath = string.Empty;
            Guid pkgGuid;
            string currentDllPath;
            string dllType = null, dllHost = null, dllHostVersion = null;
            string[] allFilesFromDir = Directory.GetFiles(dirPath);

            if (allFilesFromDir != null)
            {
                for (int i = 0; i < allFilesFromDir.Length; i++)
                {
                    try
                    {
                        currentDllPath = allFilesFromDir[i];
                        if (currentDllPath.EndsWith(".dll") && GetPkgDllInfo(currentDllPath, out dllHost, out dllHostVersion, out dllType, out pkgGuid))
                        {
                            if (dllType.ToLower().Equals(dllTypeString.ToLower())
                                && dllHost.ToLower().Equals(host.ToLower())
                                && dllHostVersion.Contains(hostVersion))
                            {
                                dllPath = currentDllPath;
                                packageGuid = pkgGuid;
                                break;
                            }
                        }
                    }
                    catch { }
                }
            }
            return dllPath;
        }

        /// <summary>
        /// Find pkgdef file whose package guid matches the given guid
        /// </summary>
        /// <param name="pkgDefDirPath"></param>
        /// <param name="pkgGuid"></param>
        /// <returns></returns>
        private static string GetPkgDefPath(string pkgDefDirPath, Guid pkgGuid)
        {
            string pkgDefPath = string.Empty;
            Guid guidFromPkgdef;
            string currentPkgDefPath;

            string[] allFilesFromDir = Directory.GetFiles(pkgDefDirPath);
            string pkgdefGuidStr;
            if (allFilesFromDir != null)
            {
                for (int i = 0; i < allFilesFromDir.Length; i++)
                {
                    try
                    {
                        currentPkgDefPath = allFilesFromDir[i];
                        if (currentPkgDefPath.EndsWith(".pkgdef"))
                        {
                            pkgdefGuidStr = GetGUIDStringFromPkgDef(currentPkgDefPath);
                            if (!string.IsNullOrEmpty(pkgdefGuidStr))
                            {
                                guidFromPkgdef = new Guid(pkgdefGuidStr);
                                if (pkgGuid.Equals(guidFromPkgdef))
                                {
                                    pkgDefPath = currentPkgDefPath;
                                    break;
                                }
                            }
                        }
                    }
                    catch { }
                }
            }
            return pkgDefPath;
        }

        /// <summary>
        /// Compare 2 assembly versions
        /// </summary>
        /// <param name="targetAsmPath"></param>
        /// <param name="newAsmPath"></param>
        /// <returns></returns>
        private static bool Compare2AsmVersion(string targetAsmPath, string newAsmPath)
        {
            bool isCorrectVersion = false;

            Assembly currentTargetAsm = LoadAssembly(targetAsmPath);
            Assembly newAsm = LoadAssembly(newAsmPath);

            if (currentTargetAsm != null && newAsm != null && currentTargetAsm.GetName().Version.CompareTo(newAsm.GetName().Version) < 0)
            {
                isCorrectVersion = true;
            }
            return isCorrectVersion;
        }

        private static bool GetPkgDllInfo(string dllPath, out string host, out string hostVersion, out string dllType, out Guid pkgTypeGuid)
        {
            bool isPkgDll = false;
            host = null;
            hostVersion = null;
            dllType = null;
            pkgTypeGuid = new Guid();
            PropertyInfo propInfo;
            ConstructorInfo typeConstructorInfo;
            object currentType_Instance, propValue;

            Assembly newDll = LoadAssembly(dllPath);
            if (newDll != null)
            {
                foreach (Type currentTypeFromDll in newDll.GetTypes())
                {
                    isPkgDll = false;
                    if ((propInfo = currentTypeFromDll.GetProperty("DllType", BindingFlags.Public | BindingFlags.Instance)) != null
                        && (typeConstructorInfo = currentTypeFromDll.GetConstructor(new Type[] { })) != null
                        && (currentType_Instance = typeConstructorInfo.Invoke(new object[] { })) != null
                        && (propValue = propInfo.GetValue(currentType_Instance, null)) != null)
                    {
                        dllType = propValue.ToString();
                        propInfo = currentTypeFromDll.GetProperty("Host", BindingFlags.Public | BindingFlags.Instance);
                        if (propInfo != null)
                        {
                            propValue = propInfo.GetValue(currentType_Instance, null);
                            if (propValue != null)
                            {
                                host = propValue.ToString();
                                propInfo = currentTypeFromDll.GetProperty("HostVersion", BindingFlags.Public | BindingFlags.Instance);
                                if (propInfo != null)
                                {
                                    propValue = propInfo.GetValue(currentType_Instance, null);
                                    if (propValue != null)
                                    {
                                        hostVersion = propValue.ToString();
                                        pkgTypeGuid = currentTypeFromDll.GUID;
                                        isPkgDll = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return isPkgDll;
        }
        /// <summary>
        /// Builds a name only for dlls whose DllType is "Stub", ignoring case. For example, host
        /// "VS" with HostVersion "14.0|15.0" gives "SelsaRenVSStub14.0_15.0.dll". Other dlls, or
        /// missing files, give an empty string.
        /// </summary>
        private static string GenerateStubPkgDllName(string dllPath)
        {
            string stubName = string.Empty;
            string host, hostVersion, dllType;
            Guid pkgGuid;
            if (File.Exists(dllPath) && GetPkgDllInfo(dllPath, out host, out hostVersion, out dllType, out pkgGuid) && dllType.ToLower().Equals(s_StubTypeString.ToLower()))
            {
                stubName = string.Format("SelsaRen{0}Stub{1}.dll", host, hostVersion.Replace("|", "_"));
            }
            return stubName;
        }

        /// <summary>
        /// Runs the whole install or uninstall once per requested host version. Each version is
        /// wrapped in its own catch, so a failure is logged and the next version still runs.
        /// Returns true when at least one version reached the end of its steps.
        /// </summary>
        private static bool DeployAndRegisterAddin()
        {
            bool retVal = false;

            #region Declarations
            string hostInstallDir = "Extensions";
            string hostExtensionsDir = string.Empty;
            string stubDirPath = string.Empty;
            string stubDllPath = s_stubDllName;
            // One shared folder per host under the ProgramFiles folder. The stub dll copy and its
            // config file live here, shared by every add-in that lists its folder in that config.
            string stubDirForCopy = s_host == Host.VS ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), @"SelsaRen\SelsaRenStub\VS") : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), @"SelsaRen\SelsaRenStub\SSMS");
            string addinDirPath = string.Empty;
            string addinDestDir = string.Empty;
            string hostInstallLocation = string.Empty;
            string addinInstOrUninstMessage = s_isInstall ? "installed" : "uninstalled";
            #endregion

            string hostVersion;

            foreach (string versionNumber in s_hostVersionNumberList)
            {
                try
                {
                    try
                    {
                        // A version with no map key throws KeyNotFoundException, which is logged
                        // before the loop moves to the next version.
                        hostVersion = s_versionNumberToVersion[versionNumber];
                    }
                    catch (Exception exc)
                    {
                        LogError(string.Format("{0} not exist in dict: {1}", versionNumber, exc.Message));
                        continue;
                    }

                    // Null when no source in GetHostInstallLocation gives a folder. The version is
                    // then logged and skipped.
                    hostInstallLocation = GetHostInstallLocation(s_host, versionNumber);

                    if (string.IsNullOrEmpty(hostInstallLocation))
                    {
                        LogError(string.Format("{0}({1}) hostIntallDir is not found", s_host, versionNumber));
                        continue;
                    }

                    if (s_host == Host.SSMS && ("11.0".CompareTo(versionNumber) == 0 || "12.0".CompareTo(versionNumber) == 0))
                    {
                        // SSMS 11.0 and 12.0 are handled entirely by DeploySSMSAddin. None of the
                        // stub, config or extensions steps below run for them.
                        DeploySSMSAddin(new List<string>() { versionNumber }, s_isInstall, hostInstallLocation);
                        continue;
                    }

                    // extensions folder path
                    hostExtensionsDir = Path.Combine(hostInstallLocation, hostInstallDir);
                    if (s_isExpInstance)
                    {
                        // The Exp instance uses a per-user folder built from the LOCALAPPDATA
                        // variable instead of the host's own. For version "14.0", the path ends in
                        // "14.0Exp\Extensions".
                        hostExtensionsDir = Path.Combine(Environment.GetEnvironmentVariable("localappdata"), string.Format(@"Microsoft\VisualStudio\{0}Exp\Extensions", versionNumber));
                    }
                    if (!Directory.Exists(hostExtensionsDir))
                    {
                        // A missing extensions folder is logged as info, not as an error, and the
                        // version is skipped.
                        LogInfo(string.Format("{0}: extension dir not exist", hostExtensionsDir));
                        continue;
                    }

                    // stub
                    stubDirPath = Path.Combine(hostExtensionsDir, "SelsaRen\\SelsaRenStub");
                    // addin
                    addinDestDir = Path.Combine(hostExtensionsDir, "SelsaRen", s_installDirName, GetPathLastPart(s_addinPkgDefPath));
                    // addinDestDir is a file path ending in the add-in pkgdef name, for example
                    // "<ext>\SelsaRen\MyDir\A.pkgdef". addinDirPath is the folder holding it, and
                    // uninstall deletes that folder.
                    addinDirPath = Path.Combine(hostExtensionsDir, "SelsaRen", s_installDirName);

                    stubDllPath = GetPathLastPart(s_stubDllPath);
                    // File name only, combined with the shared stub folder. This path is also
                    // where the config file listing installed packages is looked for.
                    string tempInstalledStubDllPath = Path.Combine(stubDirForCopy, stubDllPath);


                    if (s_isInstall)
                    {
                        bool bCopy = true;
                        // The stub is copied when no copy exists or when the existing copy has a
                        // lower assembly version. An equal or newer stub left by another add-in
                        // stays in place.
                        if (File.Exists(tempInstalledStubDllPath))
                        {
                            bCopy = Compare2AsmVersion(tempInstalledStubDllPath, s_stubDllPath);
                        }
                        if (bCopy)
                        {
                            DeleteFile(tempInstalledStubDllPath);
                            CopyFile(s_stubDllPath, tempInstalledStubDllPath);
                        }

                        // copy Stub pkgdef to extension folder
                        string stubPkgdefFileInInst = Path.Combine(stubDirPath, GetPathLastPart(s_stubPkgdefPath));

                        // previously uninstall
                        if (Directory.Exists(stubDirPath))
                        {
                            // The stub extensions folder is emptied and rebuilt, so afterwards it
                            // holds only the current stub pkgdef.
                            Directory.Delete(stubDirPath, true);
                        }

                        CopyFile(s_stubPkgdefPath, stubPkgdefFileInInst);

                        //Register Stub pkgdef
                        RegOrUnregExtension(s_isInstall, tempInstalledStubDllPath, stubPkgdefFileInInst, s_host, versionNumber, hostInstallLocation);
                        LogInfo(string.Format("{0}({1}): Stub is {2}", s_host, versionNumber, addinInstOrUninstMessage));

                        // Copy Inst pkgdef to extension folder
                        if (Directory.Exists(addinDirPath))
                        {
                            // Any earlier content of this add-in's folder is removed before the
                            // new pkgdef is copied in.
                            Directory.Delete(addinDirPath, true);
                        }

                        CopyFile(s_addinPkgDefPath, addinDestDir);
                        if (s_isExpInstance)
                        {
                            //enable package inside Exp instance
                            EnableDisableExpInstanceVsPackage("SelsaRenStub", stubDirPath, true, s_host, versionNumber);
                            EnableDisableExpInstanceVsPackage(s_installDirName, addinDirPath, true, s_host, versionNumber);
                        }
                        
                        //Register Inst pkgdef
                        RegOrUnregExtension(s_isInstall, s_addinDllPath, addinDestDir, s_host, versionNumber, hostInstallLocation);
                    }
                    // Add/Remove package install dir in stub config file
                    AddRemovePackageToConfigFile(tempInstalledStubDllPath, s_installDirPath, s_isInstall);
                    if (!s_isInstall)
                    {
                        int countInstPackages = GetInstalledPackagesCount(tempInstalledStubDllPath);
                        // With no packages left, both the shared stub folder and the stub
                        // extensions folder are removed. Otherwise the stub stays for the add-ins
                        // still listed.
                        if (countInstPackages == 0)
                        {
                            if (Directory.Exists(stubDirForCopy))
                            {
                                Directory.Delete(stubDirForCopy, true);
                            }

                            if (Directory.Exists(stubDirPath))
                            {
                                Directory.Delete(stubDirPath, true);
                            }
                        }

                        if (Directory.Exists(addinDirPath))
                        {
                            Directory.Delete(addinDirPath, true);
                        }

                        if (s_isExpInstance)
                        {
                            EnableDisableExpInstanceVsPackage("SelsaRenStub", stubDirPath, false, s_host, versionNumber);
                            EnableDisableExpInstanceVsPackage(s_installDirName, addinDirPath, false, s_host, versionNumber);
                        }

                        //UnRegister Stub pkgdef
                        if (s_host == Host.VS)
                        {
                            // Empty paths are acceptable here because RegOrUnregExtension edits a
                            // pkgdef only when registering. This call just reruns the host's
                            // configuration update.
                            RegOrUnregExtension(s_isInstall, string.Empty, string.Empty, s_host, versionNumber, hostInstallLocation);
                        }
                    }

                    LogInfo(string.Format("{0}({1}): Extension is {2}", s_host, versionNumber, addinInstOrUninstMessage));
                    // Set on any successful version and never reset, so one success makes the
                    // method return true.
                    retVal = true;
                }
                catch (Exception e)
                {
                    // The message carries host and version, so each failed version can be told
                    // apart in the log.
                    LogException(string.Format("DeployAndRegisterAddin: {0}({1})", s_host, versionNumber), e);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Reads config file for all installed packages and returns installed packages count
        /// </summary>
        /// <returns></returns>
        private static int GetInstalledPackagesCount(string stubDllPath)
        {
            int count = 0;
            string configFileName = GetPathLastPart(stubDllPath).Replace(".dll", "") + s_configFileExtension;
            string stubDllDirPath = Path.GetDirectoryName(stubDllPath);
            string configFilePath = Path.Combine(stubDllDirPath, configFileName);
            string configFileContent;
            StreamReader reader = new StreamReader(configFilePath, true);
            configFileContent = reader.ReadToEnd();
            reader.Close();
            string[] allInstalledPackagesFolders;

            Regex pattern = new Regex("\"" + s_installedPackagesString + "\" *= *\"[^\"]*\"");
            Match match = pattern.Match(configFileContent);
            if (match.Success)
            {

                allInstalledPackagesFolders = match.Value.Replace(s_installedPackagesString, "").Replace("\"", "").Replace("=", "").Trim().Split(';');

                if (allInstalledPackagesFolders.Length == 1 && string.IsNullOrEmpty(allInstalledPackagesFolders[0]))
                {
                    count = 0;
                }
                else
                {
                    count = allInstalledPackagesFolders.Length;
                }
            }
            return count;
        }

        /// <summary>
        /// Add/Remove package install directory(pkgdef file) path to config file
        /// </summary>
        /// <param name="stubDllPath"></param>
        /// <param name="packageInstallDirPath"></param>
        /// <param name="addToFile"></param>
        private static void AddRemovePackageToConfigFile(string stubDllPath, string packageInstallDirPath, bool addToFile)
        {
            string configFileName = GetPathLastPart(stubDllPath).Replace(".dll", "") + s_configFileExtension;
            string stubDllDirPath = Path.GetDirectoryName(stubDllPath);
            string configFilePath = Path.Combine(stubDllDirPath, configFileName);
            string configFileContent;
            string[] allInstalledPackagesFolders;

            if (!System.IO.File.Exists(configFilePath))
            {
                if (!Directory.Exists(Path.GetDirectoryName(configFilePath)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(configFilePath));
                }
                File.CreateText(configFilePath).Close();
            }

            StreamReader reader = new StreamReader(configFilePath, true);
            configFileContent = reader.ReadToEnd();
            reader.Close();

            Regex pattern = new Regex("\"" + s_installedPackagesString + "\" *= *\"[^\"]*\"");
            Match match = pattern.Match(configFileContent);
            // When there is no match, match.Value is an empty string, so this line is also empty.
            string oldClearLine = match.Value.Replace(s_installedPackagesString, "").Replace("\"", "").Replace("=", "").Trim();
            string newClearLine = string.Empty;
            string newLine;
            if (match.Success)
            {
                allInstalledPackagesFolders = oldClearLine.Split(';');
                if (allInstalledPackagesFolders != null)
                {
                    for (int i = 0; i < allInstalledPackagesFolders.Length; i++)
                    {
                        // Entries are compared ignoring case, surrounding spaces and leading or
                        // trailing backslashes, so "C:\A\" and "c:\a" count as the same folder and
                        // a repeated install does not list it twice.
                        if (!allInstalledPackagesFolders[i].ToLower().Trim().Trim('\\').Equals(packageInstallDirPath.ToLower().Trim().Trim('\\')))
                        {
                            newClearLine = newClearLine + allInstalledPackagesFolders[i] + ";";
                        }
                    }
                }
            }
            if (addToFile)
            {
                newClearLine += packageInstallDirPath;
            }
            // Trimming drops the leftover ';' separators. Removing the last folder leaves
            // "InstalledPackages" = "", which GetInstalledPackagesCount counts as 0.
            newClearLine = newClearLine.Trim(';');
            newLine = "\"" + s_installedPackagesString + "\" = \"" + newClearLine + "\"";

            if (!match.Success)
            {
                // A file without the entry is replaced by the single new line. Otherwise only the
                // matched text is swapped, and the rest of the file is kept.
                File.WriteAllText(configFilePath, newLine);
            }
            else
            {
                File.WriteAllText(configFilePath, configFileContent.Replace(match.Value, newLine));
            }
        }

        /// <summary>
        /// Registers pkgdef extension in registry (relative to host and host version)
        /// </summary>
        /// <param name="pkgDefPath"></param>
        /// <param name="host"></param>
        /// <param name="hostVersionNumber"></param>
        /// <param name="hostInstallDir"></param>
        /// <returns></returns>
        private static void RegOrUnregExtension(bool isReg, string dllPath, string pkgDefPath, Host host, string hostVersionNumber, string hostInstallDir)
        {
            if (host == Host.VS)
            {
                // REGISTER
                if (isReg)
                {
                    // Fix CodeBase in pkgdef file just for devenv.exe /setup mode 
                    ReplaceCodeBaseInPkgDef(pkgDefPath, dllPath);
                }
                // Version "10.0" uses "/setup". Every other version uses "/updateconfiguration".
                string arg = hostVersionNumber.Equals("10.0") ? "/setup" : "/updateconfiguration";
                if (s_isExpInstance)
                {
                    arg += " /rootsuffix Exp";
                }
                // WaitForExit makes each version's registration finish before the next step or
                // version starts. A failure to start the process throws into the per-version catch
                // of DeployAndRegisterAddin.
                Process myProcess = Process.Start(Path.Combine(hostInstallDir, "devenv.exe"), arg);
                myProcess.WaitForExit();
            }
            else if (host == Host.SSMS)
            {

                // Fix CodeBase and skip loading in pkgdef file for REGISTER
                if (isReg)
                {
                    ReplaceCodeBaseInPkgDef(pkgDefPath, dllPath);
                    // An empty or null guid string, from a pkgdef without a Package entry or a
                    // missing file, skips the registry write.
                    string dllGUIDStr = GetGUIDStringFromPkgDef(pkgDefPath);
                    if (!string.IsNullOrEmpty(dllGUIDStr))
                    {
                        AddSkipLoadingToSSMSReg(hostVersionNumber, new Guid(dllGUIDStr));
                    }
                }
            }
        }

        /// <summary>
        /// Replace CodeBase Value in pkgdef file
        /// </summary>
        /// <param name="pkgDefFilePath"></param>
        /// <param name="newValue"></param>
        private static void ReplaceCodeBaseInPkgDef(string pkgDefFilePath, string newValue)
        {
            if (System.IO.File.Exists(pkgDefFilePath))
            {
                string fileData;

                StreamReader reader = new StreamReader(pkgDefFilePath, true);
                fileData = reader.ReadToEnd();
                reader.Close();

                Regex pattern = new Regex("\"CodeBase\" *= *\"[^\"]*\"");
                Match match = pattern.Match(fileData);
                string newMatch = "\"CodeBase\"=\"" + newValue + "\"";
                // A pkgdef without a CodeBase entry is left as it is.
                if (match.Success)
                {
                    // string.Replace swaps every copy of the matched text in the file, not only
                    // the first.
                    File.WriteAllText(pkgDefFilePath, fileData.Replace(match.Value, newMatch));
                }
            }
        }

        /// <summary>
        /// Gets Guid string value from pkgdef file
        /// </summary>
        /// <param name="pkgDefFilePath"></param>
        /// <returns></returns>
        private static string GetGUIDStringFromPkgDef(string pkgDefFilePath)
        {
            if (System.IO.File.Exists(pkgDefFilePath))
            {
                string fileData;

                StreamReader reader = new StreamReader(pkgDefFilePath, true);
                fileData = reader.ReadToEnd();
                reader.Close();

                Regex pattern = new Regex("\"Package\" *= *\"[^\"]*\"");
                Match match = pattern.Match(fileData);
                return match.Value.Replace("Package", "").Replace("=", "").Replace("{", "").Replace("}", "").Replace("\"", "");
            }
            return null;
        }

        /// <summary>
        ///  Adds "Skip Loading" key in reg for Installed/Uninstalled SSMS packages 
        /// </summary>
        /// <param name="ssmsVersion"></param>
        /// <param name="guidPackage"></param>
        private static void AddSkipLoadingToSSMSReg(string ssmsVersion, Guid guidPackage)
        {
            RegistryKey regUserKey = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry32);
            if (regUserKey != null)
            {
                string ssmsPackRegKeyPath = string.Format("SOFTWARE\\Microsoft\\SQL Server Management Studio\\{0}\\Packages\\{1}", ssmsVersion, "{" + guidPackage.ToString() + "}");

                RegistryKey skipLoadingRegKey = regUserKey.OpenSubKey(ssmsPackRegKeyPath, true);
                if (skipLoadingRegKey == null)
                {
                    skipLoadingRegKey = regUserKey.CreateSubKey(ssmsPackRegKeyPath);
                }
                if (skipLoadingRegKey != null)
                {
                    skipLoadingRegKey.SetValue("SkipLoading", 1, RegistryValueKind.DWord);
                }
                skipLoadingRegKey.Close();
                regUserKey.Close();
            }
        }

        /// <summary>
        /// Tries sources in order, and the first value found wins: version-specific helpers, then
        /// the current user's registry, then the .DEFAULT user's registry, then a fixed folder for
        /// SSMS 13.0, then, for SSMS, the StubExePath in HKLM. Returns null when none of them match
        /// or on any exception.
        /// </summary>
        private static string GetHostInstallLocation(Host host, string hostVersionNumber)
        {
            try
            {
                // The helpers' results are returned directly, even when null, so the registry
                // fallbacks below are never tried for VS 15.0 or SSMS 14.0.
                if (host == Host.VS && string.Equals(hostVersionNumber, "15.0", StringComparison.Ordinal))
                {
                    // when version is 15.0
                    return VS2017Helper.GetVS2017InstallPath();
                }
                if (host == Host.SSMS && string.Equals(hostVersionNumber, "14.0", StringComparison.Ordinal))
                {
                    // when version is 14.0
                    return SSMSv17Helper.GetSSMSv17InstallPath();
                }
                string defaultSsmsInstallDir = @"C:\Program Files (x86)\Microsoft SQL Server\130\Tools\Binn\ManagementStudio";
                object locationObj = null;
                // regPath is "<host key>\<version>_Config" under the current user. defaultRegPath
                // is the same path under HKEY_USERS\.DEFAULT. In both places the folder is read
                // from the InstallDir value.
                string regPath = string.Format(@"Software\Microsoft\{0}\{1}_Config", host == Host.VS ? "VisualStudio" : "SQL Server Management Studio", hostVersionNumber);
                // WOW6432Node is inserted on a 64-bit OS. This last fallback always reads the
                // fixed ssms_13.0 entry, whatever version is requested.
                string regPath64 = string.Format(@"Software\{0}Microsoft\AppEnv\14.0\Apps\ssms_13.0", Environment.Is64BitOperatingSystem ? @"WOW6432Node\" : string.Empty);
                string defaultRegPath = string.Format(@".DEFAULT\Software\Microsoft\{0}\{1}_Config", host == Host.VS ? "VisualStudio" : "SQL Server Management Studio", hostVersionNumber);

                LogInfo("GetHostInstallLocation:: " + regPath);
                RegistryKey regUserKey = null;
                RegistryKey ssmsRegConfigKey = null;

                regUserKey = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Default);
                if (regUserKey != null)
                {
                    ssmsRegConfigKey = regUserKey.OpenSubKey(regPath);
                    if (ssmsRegConfigKey != null)
                    {
                        locationObj = ssmsRegConfigKey.GetValue("InstallDir");

                        if (locationObj != null)
                        {
                            return locationObj.ToString();
                        }
                        else LogInfo("ssmsInstallLocation null");
                    }
                    else LogInfo("ssmsRegConfigKey null");
                }
                else LogInfo("RegUserKey null");

                if (ssmsRegConfigKey == null || locationObj == null)
                {

                    regUserKey = RegistryKey.OpenBaseKey(RegistryHive.Users, RegistryView.Default);
                    if (regUserKey != null)
                    {
                        ssmsRegConfigKey = regUserKey.OpenSubKey(defaultRegPath);
                        if (ssmsRegConfigKey != null)
                        {
                            locationObj = ssmsRegConfigKey.GetValue("InstallDir");

                            if (locationObj != null)
                            {
                                return locationObj.ToString();
                            }
                        }
                        else LogInfo("DefaultRegKey null!");
                    }
                }

                if (ssmsRegConfigKey == null || locationObj == null)
                {
                    if (host == Host.SSMS && hostVersionNumber == "13.0")
                    {
                        if (Directory.Exists(defaultSsmsInstallDir))
                        {
                            LogInfo("Default SSMS install directory exist!");
                            return defaultSsmsInstallDir;
                        }
                        LogInfo("Default SSMS install directory doesn`t exist!!");
                    }
                }

                if (host == Host.SSMS && (locationObj == null || ssmsRegConfigKey == null))
                {
                    regUserKey = null;
                    ssmsRegConfigKey = null;
                    regUserKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default);
                    if (regUserKey != null)
                    {
                        ssmsRegConfigKey = regUserKey.OpenSubKey(regPath64);
                        if (ssmsRegConfigKey != null)
                        {
                            locationObj = ssmsRegConfigKey.GetValue("StubExePath");
                            if (locationObj != null)
                            {
                                string stubExePath = locationObj.ToString();
                                // The last 8 characters of StubExePath are dropped to leave the
                                // folder. A shorter value makes Remove throw, and the catch below
                                // then returns null.
                                return stubExePath.Remove(stubExePath.Length - 8, 8);
                            }
                            else LogInfo("ssmsInstallLocation null");
                        }
                        else LogInfo("ssmsRegConfigKey null");
                    }
                    else LogInfo("RegUserKey null");
                }
            }
            catch (Exception e)
            {
                LogException(string.Format("GetHostInstallLocation - {0} version {1}", host, hostVersionNumber), e);
            }
            return null;
        }
        /// <summary>
        /// Under the Exp EnabledExtensions key of the current user, sets a value named vsPackName
        /// with the pkgdef folder as data, or deletes that value. A missing key changes nothing.
        /// Exceptions are logged and not rethrown.
        /// </summary>
        private static void EnableDisableExpInstanceVsPackage(string vsPackName, string vsPackPkgdefDirPath, bool enable, Host host, string hostVernum)
        {
            try
            {
                string prefixPath;

                prefixPath = string.Format(@"Software\Microsoft\{0}\{1}Exp\ExtensionManager\EnabledExtensions", host == Host.VS ? "VisualStudio" : "SQL Server Management Studio", hostVernum);

                RegistryKey regUserKey = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Default);
                if (regUserKey != null)
                {
                    RegistryKey expLoadRegKey = regUserKey.OpenSubKey(prefixPath, true);
                    if (expLoadRegKey != null)
                    {
                        if (enable)
                        {
                            expLoadRegKey.SetValue(vsPackName, vsPackPkgdefDirPath);
                        }
                        else
                        {
                            // DeleteValue throws when the value does not exist. The catch below
                            // logs that case.
                            expLoadRegKey.DeleteValue(vsPackName);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogException("Exp Instance enabling extension", e);
            }
        }

        #region Administration operations
        private static bool CreateDirectory(string path)
        {
            bool retVal = false;
            try
            {
                Directory.CreateDirectory(path);
                retVal = true;
            }
            catch (Exception exc)
            {
                LogException(string.Format(CultureInfo.InvariantCulture, "Directory '{0}' creation error", path), exc);
                retVal = false;
            }
            return retVal;
        }

        private static bool DeleteAllFilesFromDir(string dir, string excludeExtension = "")
        {
            if (string.IsNullOrEmpty(excludeExtension))
            {
                excludeExtension = s_configFileExtension;
            }
            bool retVal = false;
            try
            {
                if (Directory.Exists(dir))
                {
                    string[] allFiles = Directory.GetFiles(dir);
                    for (int i = 0; i < allFiles.Length; i++)
                    {
                        if (!allFiles[i].ToLower().EndsWith(excludeExtension))
                        {
                            DeleteFile(allFiles[i]);
                        }
                    }
                    retVal = true;
                }
            }
            catch (Exception exc)
            {
                LogException(string.Format(CultureInfo.InvariantCulture, "Dir '{0}' files deletion error", dir), exc);
                retVal = false;
            }
            return retVal;
        }

        /// <summary>
        /// A file that is already absent still counts as success. Only an exception from Delete
        /// gives false.
        /// </summary>
        private static bool DeleteFile(string filePath)
        {
            bool retVal = false;
            try
            {
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
                retVal = true;
            }
            catch (Exception exc)
            {
                LogException(string.Format(CultureInfo.InvariantCulture, "File '{0}' deletion error", filePath), exc);
                retVal = false;
            }
            return retVal;
        }

        /// <summary>
        /// Copies with overwrite. With no newFileName, newFilePath is the target file and its
        /// parent folder is created when missing. Errors are logged and reported as false, not
        /// thrown.
        /// </summary>
        private static bool CopyFile(string filePath, string newFilePath, string newFileName = "")
        {
            bool retVal = false;
            try
            {
                if (string.IsNullOrEmpty(newFileName))
                {
                    var dir = Path.GetDirectoryName(newFilePath);
                    if (!Directory.Exists(dir))
                    {
                        Directory.CreateDirectory(dir);
                    }
                    File.Copy(filePath, newFilePath, true);
                }
                else
                {
                    if (!Directory.Exists(newFilePath))
                    {
                        Directory.CreateDirectory(newFilePath);
                    }
                    File.Copy(filePath, Path.Combine(newFilePath, newFileName), true);
                }
                retVal = true;
            }
            catch (Exception exc)
            {
                LogException(string.Format(CultureInfo.InvariantCulture, "File '{0}' copying error", filePath), exc);
                retVal = false;
            }
            return retVal;
        }

        #endregion

        #region SSMS specific methods
        /// <summary>
        /// On install, writes the LookInFolders pkgdef and the .Addin XML beside this executable,
        /// then adds this folder to ssms.pkgdef. On uninstall, it only removes this folder from
        /// ssms.pkgdef.
        /// </summary>
        private static void DeploySSMSAddin(List<string> ssmsVersionList, bool isInstall, string ssmsInstallLocation)
        {
            string xmlContent = string.Format(SSMS_XML_TEMPLATE, s_addinName, s_description, s_addinDllPath, s_ssmsFullClassName);
            // Spaces in the name become dots, so "My Tool" gives "My.Tool.SsmsLoader.Addin".
            string fileName = string.Format("{0}.SsmsLoader.Addin", s_addinName.Replace(" ", "."));

            if (isInstall)
            {

                DeployPkgDefFile();
                DeployAddinFile(XML_FILE_PATH_PKGDEF, fileName, xmlContent);

                // write ssms.pkgdef with defined PkgDefSearchPath
                if (RegisterPkgDefFile(ssmsVersionList, true, ssmsInstallLocation))
                {
                    // RegisterPkgDefFile returns true when it hit an error, so this second copy
                    // under CommonApplicationData is written only when updating ssms.pkgdef
                    // failed.
                    DeployAddinFile(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), XML_FILE_PATH_PROGRAM_DATA), fileName, xmlContent);
                    LogInfo("Using PROGRAM_DATA for deploying SSMS");
                }
                LogInfo(string.Format("{0}({1}) is installed", s_host, ssmsVersionList[0]));
            }
            else // UNINSTALL
            {
                // read ssms.pkgdef
                if (!RegisterPkgDefFile(ssmsVersionList, false, ssmsInstallLocation))
                {
                    // Logged only when RegisterPkgDefFile reports no error.
                    LogInfo(string.Format("{0}({1}) is uninstalled", s_host, ssmsVersionList[0]));
                }
            }
        }
        private static void DeployPkgDefFile()
        {
            // Written beside this executable, in the folder that the LookInFolders entry and the
            // ssms.pkgdef search path name.
            using (StreamWriter writer = File.CreateText(Path.Combine(XML_FILE_PATH_PKGDEF, string.Format("{0}.pkgdef", s_addinName.Replace(" ", ".")))))
            {
                // For folder C:\x, the file holds the header line
                // [$RootKey$\AutomationOptions\LookInFolders] followed by "C:\x"="".
                // File.CreateText overwrites any earlier file.
                writer.Write(string.Format(@"[$RootKey$\AutomationOptions\LookInFolders]" + "\r\n" + @"""{0}""=""""", XML_FILE_PATH_PKGDEF));
            }
        }

        /// <summary>
        /// Creates the folder when needed and writes the XML, overwriting any existing file. Both
        /// failures are only logged, so the caller carries on either way.
        /// </summary>
        private static void DeployAddinFile(string location, string fileName, string xmlContent)
        {
            string fileLocation = Path.Combine(location, fileName);
            if (!Directory.Exists(location))
            {
                try
                {
                    Directory.CreateDirectory(location);
                }
                catch (Exception e)
                {
                    LogException(string.Format(CultureInfo.InvariantCulture, "Directory '{0}' creation error", location), e);
                }
            }
            try
            {
                using (StreamWriter writer = File.CreateText(fileLocation))
                {
                    writer.Write(xmlContent);
                }
            }
            catch (Exception e)
            {
                LogException(string.Format(CultureInfo.InvariantCulture, "File '{0}' creation error", fileLocation), e);
            }
        }

        /// <summary>
        /// Returns true on error: a missing install location, a missing ssms.pkgdef or an
        /// exception. On install, it rebuilds the PkgDefSearchPath entry with this folder included.
        /// On uninstall, it removes this folder's text from the whole file.
        /// </summary>
        private static bool RegisterPkgDefFile(List<string> ssmsVersionList, bool isInstall, string ssmsInstallLocation)
        {
            bool isError = false;
            try
            {
                string pkgDefLocation = string.Empty;
                foreach (string ssmsVersion in ssmsVersionList)

                {
                    if (!string.IsNullOrEmpty(ssmsInstallLocation))
                    {
                        pkgDefLocation = Path.Combine(ssmsInstallLocation, "ssms.pkgdef");
                        if (File.Exists(pkgDefLocation))
                        {
                            string fileContent;
                            StreamReader reader = new StreamReader(pkgDefLocation, true);
                            fileContent = reader.ReadToEnd();
                            reader.Close();
                            Regex pattern = new Regex("\"PkgDefSearchPath\" *= *\"[^\"]*\"");
                            var match = pattern.Match(fileContent);
                            if (isInstall)
                            {
                                // Entries are split on ';' with empty parts dropped. Entries
                                // containing "selsaren" in any case are keyed by their last folder
                                // name. Two such entries with the same last folder name make Add
                                // throw, so nothing is written and the method returns true.
                                string[] allFilesFromMatch = match.Value.Replace(@"""PkgDefSearchPath""", "").Replace("=", "").Replace("\"", "").Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                                List<string> filesFromMatchToAdd = new List<string>();
                                Dictionary<string, string> selsaRenFilesFromMatchToAdd = new Dictionary<string, string>();
                                string[] destFilePathParts = null;
                                for (int i = 0; i < allFilesFromMatch.Length; i++)
                                {
                                    if (allFilesFromMatch[i].ToLower().Contains("selsaren"))
                                    {
                                        destFilePathParts = allFilesFromMatch[i].Split(new char[] { '\\' });
                                        selsaRenFilesFromMatchToAdd.Add(destFilePathParts[destFilePathParts.Length - 1], allFilesFromMatch[i]);
                                    }
                                    else
                                    {
                                        filesFromMatchToAdd.Add(allFilesFromMatch[i]);
                                    }
                                }
                                destFilePathParts = XML_FILE_PATH_PKGDEF.Split(new char[] { '\\' });
                                // This folder is added under its last folder name. If an entry
                                // with that name already exists, the existing path is kept even
                                // when it points elsewhere.
                                if (!selsaRenFilesFromMatchToAdd.Keys.Contains(destFilePathParts[destFilePathParts.Length - 1]))
                                {
                                    selsaRenFilesFromMatchToAdd.Add(destFilePathParts[destFilePathParts.Length - 1], XML_FILE_PATH_PKGDEF);
                                }
                                List<string> selsaRenDirNames = selsaRenFilesFromMatchToAdd.Keys.ToList();
                                selsaRenDirNames.Sort();
                                string newMatch = @"""PkgDefSearchPath""=""";
                                // Writes the other entries first, in their original order, then
                                // the selsaren entries sorted by folder name. For example,
                                // "X;C:\r\SelsaRenB" plus "C:\r\SelsaRenA" gives
                                // "X;C:\r\SelsaRenA;C:\r\SelsaRenB;".
                                for (int i = 0; i < (filesFromMatchToAdd.Count + selsaRenDirNames.Count); i++)
                                {
                                    if (i < filesFromMatchToAdd.Count)
                                    {
                                        newMatch = newMatch + filesFromMatchToAdd[i] + ";";
                                    }
                                    else
                                    {
                                        newMatch = newMatch + selsaRenFilesFromMatchToAdd[selsaRenDirNames[i - filesFromMatchToAdd.Count]] + ";";
                                    }
                                }

                                newMatch = newMatch + "\"";
                                File.WriteAllText(pkgDefLocation, fileContent.Replace(match.Value, newMatch));
                            }
                            else
                            {
                                // The text ";<this folder>" is removed everywhere in the file.
                                // Only when that changes nothing is the bare folder text removed.
                                // For example, "PkgDefSearchPath"="A;C:\x" becomes
                                // "PkgDefSearchPath"="A".
                                string outFileContent = fileContent.Replace(";" + XML_FILE_PATH_PKGDEF, "");
                                if (outFileContent.Equals(fileContent))
                                {
                                    outFileContent = fileContent.Replace(XML_FILE_PATH_PKGDEF, "");
                                }
                                File.WriteAllText(pkgDefLocation, outFileContent);
                            }
                        }
                        else
                        {
                            LogError(string.Format("ssms.pkgdef for SSMS{0} not exist", ssmsVersion));
                            isError = true;
                        }
                    }
                    else
                    {
                        // An empty install location counts as an error for every version in the
                        // list, and no file is touched.
                        if (!isError)
                        {
                            isError = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                isError = true;
                LogException("RegisterPkgDefFile", e);
            }
            return isError;
        }
        #endregion 
        #region Debug/Log operations
        /// <summary>
        /// The logger is reconfigured only when its LogFileName differs from s_logFileName, so the
        /// new name set in Main takes effect on the next log call. The folder is s_logFilePath
        /// under LocalApplicationData, and the maximum size is 1024*1024*50 bytes, 50 MiB. The
        /// relative dll path is resolved against the current directory.
        /// </summary>
        private static void InitializeLogging()
        {
            if (s_loggingAsm == null)
            {
                // Loaded directly, not through LoadAssembly, whose failure is logged and would
                // come back here.
                s_loggingAsm = Assembly.Load(File.ReadAllBytes("SelsaRen.Common.Logging.dll"));
            }
            s_LoggerType = s_loggingAsm.GetType("SelsaRen.Common.Logging.Logger");
            if (!s_LoggerType.GetProperty("LogFileName").GetValue(null, null).ToString().Equals(s_logFileName))
            {
                s_LoggerType.GetProperty("LogFolder").SetValue(null, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), s_logFilePath), null);
                s_LoggerType.GetProperty("LogFileName").SetValue(null, s_logFileName, null);
                s_LoggerType.GetProperty("MaxLogSize").SetValue(null, 1024 * 1024 * 50, null);
                s_LoggerType.GetProperty("Level").SetValue(null, ((int)LoggerLevel.All), null);
            }
        }
        /// <summary>
        /// Logs the message, exception text and stack trace, then repeats the same message for each
        /// inner exception in turn. Any failure while logging is swallowed, so logging never throws
        /// into its caller.
        /// </summary>
        public static void LogException(string message, Exception ex)
        {
            try
            {
                InitializeLogging();
                s_LoggerType.GetMethod("Error").Invoke(null, new object[] { "{0}: Exception: {1}: {2}\r\n{3}", new object[] { s_logCommonText, message, ex.Message, ex.StackTrace } });
                if (ex.InnerException != null)
                {
                    LogException(message, ex.InnerException);
                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Failures are swallowed, so a missing logging dll silently turns logging off.
        /// </summary>
        public static void LogInfo(string infoMessage)
        {
            try
            {
                InitializeLogging();
                s_LoggerType.GetMethod("Info").Invoke(null, new object[] { "{0}: INFO: {1}", new object[] { s_logCommonText, infoMessage } });
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Uses the logger's Info method. Only the "ERROR" tag in the text sets these lines apart
        /// from info lines.
        /// </summary>
        public static void LogError(string errorMessage)
        {
            try
            {
                InitializeLogging();
                s_LoggerType.GetMethod("Info").Invoke(null, new object[] { "{0}: ERROR: {1}", new object[] { s_logCommonText, errorMessage } });
            }
            catch { }
        }
        #endregion
        #endregion
    }
}
