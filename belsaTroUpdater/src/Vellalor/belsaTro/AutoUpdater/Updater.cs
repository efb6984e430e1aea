/*
 * Runs one pending update. It reads belsaTroUpdater.ini beside the updater, downloads the package
 * its URI names and shows the update dialog. Only when the dialog ends with OK does it empty the
 * application folder, except flagged entries, and unpack the package there. It then clears the
 * URI, saves the settings and starts the updated application with its default command line. An
 * empty URI ends the run at once. Any dialog result other than OK leaves the downloaded package in
 * place and touches no application file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Vellalor.belsaTro.AutoUpdater.Dialogs;
using Vellalor.belsaTro.AutoUpdater.Settings;
using Vellalor.belsaTro.AutoUpdater.Utils;

namespace Vellalor.belsaTro.AutoUpdater
{
    /// <summary>
    /// The update run: downloads the Day0 package named in the settings, asks the user to close the
    /// application, then replaces the application's files by the package's.
    /// </summary>
    internal static class Updater
    {
        private const string SETTINGS_FILE = "belsaTroUpdater.ini";

        public static void ProcessUpdates()
        {
            var settingsFile = new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, SETTINGS_FILE));
            var settings = UpdaterSettings.Load(settingsFile);
            // Stored in Common, which the run shares with its dialog, before the dialog is
            // created.
            Common.ApplicationName = settings.ApplicationName;
            if (string.IsNullOrEmpty(settings.Uri))
            {
                Log.Add("No update is pending.", LogMessageType.Debug);
                return;
            }

            // Relative folders of the settings lie under the updater's folder.
            var appDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, settings.AppDir);
            // CreateDirectory returns the folder when it already exists, so later runs reuse it.
            var downloadsFolder = Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, settings.DownloadsFolder));
            var uri = new Uri(settings.Uri);
            // The package is named after the URI's last path segment: a URI ending in
            // /pkg/Day0.zip gives <downloads>\Day0.zip.
            var package = Path.Combine(downloadsFolder.FullName, Path.GetFileName(uri.LocalPath));
            using (var client = new WebClient())
            {
                client.DownloadFile(uri, package);
            }
            Log.Add(string.Format("Downloaded update package '{0}'.", package), LogMessageType.Debug);

            var configuration = new UpdateConfiguration();
            // The application's own process is the one that must be closed before its files are
            // replaced.
            configuration.AutoCloseApplication.ProcessNames = new[] { settings.ApplicationName };
            using (var dialog = new UpdateDialog(settings.ApplicationName, configuration))
            {
                // Application.Run blocks until the dialog closes. Its DialogResult then decides
                // whether to go on.
                Application.Run(dialog);
                if (dialog.DialogResult != DialogResult.OK)
                    return;
            }

            var flags = settings.Flags;
            foreach (var entry in new DirectoryInfo(appDir).GetFileSystemInfos())
            {
                // Flags name top-level entries to keep, compared case-insensitively. A flag of
                // Data keeps the Data folder with all its content.
                if (flags.Contains(entry.Name, StringComparer.OrdinalIgnoreCase))
                    continue;
                if (entry is DirectoryInfo directory)
                    directory.Delete(true);
                else
                    entry.Delete();
            }
            // ExtractToDirectory throws when a file it would write already exists, which is why
            // the folder is emptied first.
            ZipFile.ExtractToDirectory(package, appDir);
            Log.Add(string.Format("Update package extracted into '{0}'.", appDir), LogMessageType.Debug);

            // The update is applied once: the next run finds no URL.
            settings.Uri = string.Empty;
            // Saved only after extraction, so a failure before this point leaves the URI set for
            // the next run.
            settings.SaveAs(settingsFile);

            // With UseShellExecute false the exe is started directly, with appDir as its working
            // folder.
            Process.Start(new ProcessStartInfo(Path.Combine(appDir, settings.ApplicationName + ".exe"), settings.DefaultCommandLine)
            {
                WorkingDirectory = appDir,
                UseShellExecute = false
            });
        }
    }
}
