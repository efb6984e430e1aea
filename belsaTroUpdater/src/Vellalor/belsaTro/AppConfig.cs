/*
 * Each property reads its appSettings key when it is read. The folder properties pass their value
 * through GetFolder, which resolves it against the exe's folder.
 */
using System;
using System.Configuration;
using System.IO;

namespace Vellalor.belsaTro
{
    /// <summary>
    /// The settings of the exe's .config appSettings; a relative folder lies under the exe's folder.
    /// </summary>
    public static class AppConfig
    {
        /// <summary>
        /// bool.Parse throws when the key is missing or its value is not "true" or "false" in any
        /// letter case.
        /// </summary>
        public static bool IsTablet { get { return bool.Parse(ConfigurationManager.AppSettings["IsTablet"]); } }
        public static string CustomerName { get { return ConfigurationManager.AppSettings["CustomerName"]; } }
        public static string DataPath { get { return GetFolder("DataPath"); } }
        public static string LogPath { get { return GetFolder("LogPath"); } }
        public static string BackupPath { get { return GetFolder("BackupPath"); } }
        public static string FallbackBackupPath { get { return GetFolder("FallbackBackupPath"); } }
        /// <summary>
        /// UriKind.Absolute makes a relative value throw UriFormatException instead of giving a
        /// relative Uri.
        /// </summary>
        public static Uri BaseUri { get { return new Uri(ConfigurationManager.AppSettings["BaseUri"], UriKind.Absolute); } }

        private static string GetFolder(string key)
        {
            // Path.Combine keeps a rooted setting as it is, so an absolute folder stays unchanged.
            // GetFullPath then folds ".." parts: BaseDirectory C:\App\ with ..\Logs gives C:\Logs.
            return Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings[key]));
        }
    }
}
