using System;

namespace Vellalor.belsaTro.AutoUpdater.Utils
{
    internal static class VersionConverter
    {
        /// <summary>
        /// Converts the version text of the INI file to a <see cref="Version" />.
        /// </summary>
        public static Version Parse(string text)
        {
            return Version.Parse(text);
        }
    }
}
