using System;
using System.IO;
using SelsaRen.Common.Logging;
using SelsaRen.Decrypt.Helpers;
using SelsaRen.Decrypt.Models;

namespace SelsaRen.Decrypt
{
    /// <summary>
    /// The decrypt tool's settings, kept in a settings file in the user's application data.
    /// </summary>
    public class Settings
    {
        #region Fields

        private static Settings m_instance;

        #endregion

        #region Properties

        public static string DocumentsExportFolder => Path.Combine(DocumentsFolder, "Exports");

        public static string DocumentsFiltersFolder => Path.Combine(DocumentsFolder, "Filters");

        private static string DocumentsFolder =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "SelsaRen", "Decrypt");

        private static string SettingsFile => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SelsaRen", "Decrypt", "Settings.xml");

        /// <summary>
        /// The settings, read from the settings file on first use.
        /// </summary>
        public static Settings Instance => m_instance ?? (m_instance = Load());

        public string LastObjectFilterSavePath { get; set; }

        /// <summary>
        /// The defaults of a new project.
        /// </summary>
        public Project Project { get; set; } = new Project();

        #endregion

        #region Methods

        public void Save()
        {
            try
            {
                new DataSerializer<Settings>().Save(this, SettingsFile);
            }
            catch (Exception exception)
            {
                Logger.Error("Cannot save settings\r\n{0}", exception);
            }
        }

        private static Settings Load()
        {
            if (File.Exists(SettingsFile))
            {
                try
                {
                    return new DataSerializer<Settings>().Load(SettingsFile);
                }
                catch (Exception exception)
                {
                    Logger.Error("Cannot load settings\r\n{0}", exception);
                }
            }
            return new Settings();
        }

        #endregion
    }
}
