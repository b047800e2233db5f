/*
 * Finds the SQL Server Management Studio 17 install directory and returns it, or null when it is
 * not found. It first reads the StubExePath value from a registry key under the local machine hive
 * and trims that path to a folder. If the registry lookup fails, it falls back to a fixed default
 * folder, but only when that folder exists. Any exception is logged and also yields null.
 */
namespace SelsaRen.Common.Extensibility
{
    using Microsoft.Win32;
    using System;
    using System.IO;

    class SSMSv17Helper
    {
        public static string GetSSMSv17InstallPath()
        {
            try
            {
                Registrator.LogInfo("Searching SSMSv17 install location...");
                string defaultSsmsPath = @"C:\Program Files (x86)\Microsoft SQL Server\140\Tools\Binn\ManagementStudio";
                // The WOW6432Node segment is inserted only on a 64-bit OS, where settings for
                // 32-bit applications live under that branch.
                string ssmsRegConfigKey = $@"Software\{(Environment.Is64BitOperatingSystem ? @"WOW6432Node\" : String.Empty)}Microsoft\AppEnv\14.0\Apps\ssms_14.0";
                object ssmsInstallLocation = null;
                using RegistryKey regLocalmachine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default);
                using RegistryKey ssmsRegKey = regLocalmachine?.OpenSubKey(ssmsRegConfigKey);
                if (regLocalmachine != null)
                {
                    if (ssmsRegKey != null)
                    {
                        ssmsInstallLocation = ssmsRegKey.GetValue("StubExePath");
                        if (ssmsInstallLocation != null)
                        {
                            string ssmsLocation = ssmsInstallLocation.ToString();
                            // Drops the last 8 characters to leave the folder, e.g. "X\abcdefgh"
                            // becomes "X\". A value shorter than 8 characters throws, which the
                            // catch logs before null is returned.
                            return ssmsLocation.Remove(ssmsLocation.Length - 8, 8);
                        }
                        else
                            Registrator.LogInfo("ssmsInstallLocation null");
                    }
                    else
                        Registrator.LogInfo("ssmsRegConfigKey null");
                }
                else
                    Registrator.LogInfo("RegUserKey null");

                // This point is reached only when the registry did not yield a path, so the
                // default folder is the last resort.
                if (ssmsRegKey == null || ssmsInstallLocation == null)
                {
                    if (Directory.Exists(defaultSsmsPath))
                    {
                        Registrator.LogInfo("Default SSMS install directory exist!");
                        return defaultSsmsPath;
                    }
                    else
                        Registrator.LogInfo("Default SSMS install directory doesn`t exist!!");
                }
            }
            catch (Exception ex)
            {
                Registrator.LogException("GetHostInstallLocation - SSMSv17", ex);
            }
            // Null tells callers that no install location was found.
            return null;
        }
    }
}
