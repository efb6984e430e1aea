/*
 * Promotes this program's tray icon by setting IsPromoted to 1 on each per-user NotifyIconSettings
 * entry whose ExecutablePath is the running assembly's path.
 */
using System;
using Microsoft.Win32;

namespace Vellalor.belsaTro.AutoUpdater.Dialogs
{
    /// <summary>
    /// Sets Windows' "Show icon and notifications" for this program's tray icon.
    /// </summary>
    internal class ShowIconAndNotificationDialog
    {
        private const string NOTIFY_ICON_SETTINGS = @"Control Panel\NotifyIconSettings";

        public void ShowIconAndNotification()
        {
            var exePath = System.Reflection.Assembly.GetExecutingAssembly().Location;
            using (var settings = Registry.CurrentUser.OpenSubKey(NOTIFY_ICON_SETTINGS))
            {
                // Without this key there are no icon entries to change, so nothing is written.
                if (settings == null)
                    return;
                foreach (var name in settings.GetSubKeyNames())
                {
                    // Opened writable because SetValue on a read-only key throws.
                    using (var icon = settings.OpenSubKey(name, true))
                    {
                        // Compared case-insensitively. An entry without ExecutablePath gives null
                        // and never matches.
                        if (string.Equals(icon.GetValue("ExecutablePath") as string, exePath, StringComparison.OrdinalIgnoreCase))
                            icon.SetValue("IsPromoted", 1, RegistryValueKind.DWord);
                    }
                }
            }
        }
    }
}
