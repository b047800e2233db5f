/*
 * Locates the Visual Studio 2017 IDE folder through the Visual Studio setup configuration COM API.
 * It enumerates every installed instance, appends \Common7\IDE to the install path found, and
 * otherwise returns a default Enterprise path if that exists, or an empty string. GetQuery
 * supplies the API object, falling back to a native export when the COM class is not registered.
 */
namespace SelsaRen.Common.Extensibility
{
    using Microsoft.VisualStudio.Setup.Configuration;
    using System;
    using System.Runtime.InteropServices;

    class VS2017Helper
    {
        private const string DEFAULT_VS2017_INSTALLATION_PATH = @"C:\Program Files (x86)\Microsoft Visual Studio\2017\Enterprise\Common7\IDE";
        private const string VS2017_PATH_PART = @"\Common7\IDE";
        /// <summary>
        /// HRESULT for "class not registered". The unchecked cast is needed because 0x80040154
        /// exceeds int.MaxValue.
        /// </summary>
        private const int REGDB_E_CLASSNOTREG = unchecked((int)0x80040154);


        [DllImport("Microsoft.VisualStudio.Setup.Configuration.Native.dll", ExactSpelling = true)]
        private static extern int GetSetupConfiguration(
            [MarshalAs(UnmanagedType.Interface), Out] out ISetupConfiguration configuration,
            IntPtr reserved);

        public static string GetVS2017InstallPath()
        {
            IEnumSetupInstances enumInstances = ((ISetupConfiguration2)GetQuery()).EnumAllInstances();
            string vsInstallationPath = string.Empty;
            int fetched;

            ISetupInstance[] instance = new ISetupInstance[1];
            // Fetches one instance per call until none is returned. Each hit overwrites the path,
            // so with instances A then B, B's path wins.
            do
            {
                enumInstances.Next(1, instance, out fetched);
                if (fetched > 0)
                    vsInstallationPath = ((ISetupInstance2)instance[0]).GetInstallationPath();
            }
            while (fetched > 0);

            // For example, "D:\VS" becomes "D:\VS\Common7\IDE".
            if (!string.IsNullOrEmpty(vsInstallationPath))
                return $"{vsInstallationPath}{VS2017_PATH_PART}";
            else if (System.IO.Directory.Exists(DEFAULT_VS2017_INSTALLATION_PATH))
                return DEFAULT_VS2017_INSTALLATION_PATH;

            return string.Empty;
        }

        private static ISetupConfiguration GetQuery()
        {
            try
            {
                return new SetupConfiguration();
            }
            catch (System.Runtime.InteropServices.COMException e)
            {
                // Only the class-not-registered error triggers the native fallback, and a bare
                // throw rethrows any other COM error with its stack intact.
                if (e.ErrorCode == REGDB_E_CLASSNOTREG)
                {
                    ISetupConfiguration configuration;
                    int hr = GetSetupConfiguration(out configuration, IntPtr.Zero);
                    // A negative HRESULT means failure and is raised with its code.
                    if (hr < 0)
                        throw new COMException("Failed to get query", hr);

                    return configuration;
                }

                throw;
            }
        }
    }
}
