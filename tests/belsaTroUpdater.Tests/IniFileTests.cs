/*
 * Tests the INI reader and writer on files written next to the test assembly. Section and key
 * lookups ignore case, spaces around keys and values are trimmed, and commented lines are dropped.
 * Saving writes sections and keys back in their original order, with new keys added at the end of
 * their section.
 */
using System;
using System.IO;
using System.Linq;
using Vellalor.belsaTro.AutoUpdater.Utils;
using Xunit;

namespace Vellalor.belsaTro.AutoUpdater.Tests
{
    public class IniFileTests
    {
        [Fact]
        public void ReadAndSaveAs_KeepTheFileOrderSkipCommentsAndIgnoreCase()
        {
            var file = new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "test.ini"));
            File.WriteAllLines(file.FullName, new[]
            {
                "; comment", "[General]", " ZETA = last ", "url=file:///a?b=c", "; ALPHA=commented", "[Other]", "Alpha=1"
            });

            var iniFile = IniFile.Read(file);
            Assert.Equal("last", iniFile["GENERAL"]["zeta"]);
            // Only the first '=' splits the key from the value, so the '=' inside the URL query
            // stays in the value.
            Assert.Equal("file:///a?b=c", iniFile["general"]["URL"]);
            Assert.False(iniFile["General"].ContainsKey("ALPHA"));

            // An empty value keeps the key, so the saved file still has "url=" in its original
            // place.
            iniFile["general"]["Url"] = "";
            iniFile["General"]["Added"] = "new";
            iniFile.SaveAs(file);

            Assert.Equal(new[] { "[General]", "ZETA=last", "url=", "Added=new", "[Other]", "Alpha=1" },
                File.ReadAllLines(file.FullName).Where(x => x.Length > 0));
        }

        [Fact]
        public void MissingSection_Throws()
        {
            var file = new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "empty.ini"));
            File.WriteAllText(file.FullName, "KEY=value outside any section\n");

            // A key before any section header does not create a General section, so looking up
            // that section throws.
            Assert.Throws<InvalidOperationException>(() => IniFile.Read(file)["General"]);
        }
    }
}
