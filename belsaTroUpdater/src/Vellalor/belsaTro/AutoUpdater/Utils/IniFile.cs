/*
 * Reads the whole file into an ordered map of sections to ordered key/value maps. SaveAs writes
 * that map back, so read, change and save keep sections and keys in their order. Comments, blank
 * lines and key lines before the first section are dropped on reading, so saving loses them.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Vellalor.belsaTro.AutoUpdater.Utils
{
    /// <summary>
    /// An INI file: [Section] lines, KEY=value lines and ; comments. Sections and keys keep the file's
    /// order and compare case-insensitively.
    /// </summary>
    internal class IniFile
    {
        private readonly OrderPreservingDictionary<string, IDictionary<string, string>> _Sections =
            new OrderPreservingDictionary<string, IDictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Gets the keys and values of a section.
        /// </summary>
        public IDictionary<string, string> this[string section]
        {
            get { return _Sections[section]; }
        }

        public static IniFile Read(FileInfo file)
        {
            var iniFile = new IniFile();
            IDictionary<string, string> section = null;
            foreach (var rawLine in File.ReadAllLines(file.FullName))
            {
                var line = rawLine.Trim();
                // Only whole-line ; comments are recognised. A ; after a value stays part of the
                // value.
                if (line.Length == 0 || line.StartsWith(";"))
                    continue;
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    section = new OrderPreservingDictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    // A repeated header stores a new empty section under the same name, and the
                    // keys after it go there.
                    iniFile._Sections[line.Substring(1, line.Length - 2).Trim()] = section;
                }
                else if (section != null && line.Contains("="))
                {
                    // The first = splits the line, so a value may contain =: KEY=a=b gives KEY and
                    // a=b.
                    var separator = line.IndexOf('=');
                    // Both sides are trimmed, so "KEY = value" and "KEY=value" read the same.
                    section[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
                }
            }

            return iniFile;
        }

        public void SaveAs(FileInfo file)
        {
            // StreamWriter on a path creates the file or overwrites it.
            using (var writer = new StreamWriter(file.FullName))
            {
                foreach (var section in _Sections)
                {
                    writer.WriteLine("[{0}]", section.Key);
                    foreach (var entry in section.Value)
                        writer.WriteLine("{0}={1}", entry.Key, entry.Value);
                    // A blank line separates sections. Read skips it.
                    writer.WriteLine();
                }
            }
        }
    }
}
