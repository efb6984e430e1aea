using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Vellalor.belsaTro.Controllers;
using Xunit;
using static Vellalor.belsaTro.Tests.StandIn;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Vellalor.belsaTro.Tests
{
    public class StartTests
    {
        private const string FatalError = "belsaTro has encountered a fatal error and will now close.";

        /// <summary>
        /// Runs belsaTro as its Program does; takes the texts of the first window that shows with
        /// content (the main window or a message), then closes it.
        /// </summary>
        private static string[] RunProgram()
        {
            string[] texts = null;
            EventHandler onIdle = null;
            onIdle = (sender, e) =>
            {
                // A form is taken only once it is visible and has controls. Other forms are passed
                // over until a later idle event.
                var window = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Visible && x.Controls.Count > 0);
                if (window == null) return;
                // Unhooked first, so an idle event during closing cannot take another window.
                Application.Idle -= onIdle;
                texts = Texts(window).ToArray();
                window.Close();
            };
            Application.Idle += onIdle;
            // The entry point takes an args array, so an empty string[] is passed inside the
            // object[].
            typeof(belsaTroController).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
            // Removed again for the case where no window ever qualified, which leaves texts null.
            Application.Idle -= onIdle;
            return texts;
        }

        private static IEnumerable<string> Texts(Control control)
        {
            // Walks leaf controls depth-first. A container gives its children's texts, a
            // PictureBox gives "image" or "no image" and any other leaf gives its Text.
            return control.Controls.Cast<Control>().SelectMany(x => x.Controls.Count > 0 ? Texts(x)
                : new[] { x is PictureBox ? (((PictureBox)x).Image != null ? "image" : "no image") : x.Text });
        }

        private static int RegisteredDevices()
        {
            return Regex.Matches(File.ReadAllText(Path.Combine(DataPath, "Devices.xml")), "<Device>").Count;
        }

        [Fact]
        public void Start_AgainstTheStandIn_RegistersTheDeviceFetchesItsFilesAndShowsTheMainWindow()
        {
            ResetClient();
            using (Start())
            {
                Assert.Equal(new[] { "image", "image", "Device 1 (" + Environment.MachineName + ")", "Visit the belsaTro web site", "Help" }, RunProgram());
            }

            Assert.Contains("<Id>1</Id>", File.ReadAllText(ClientFile("Data", "Device.xml")));
            Assert.Equal(File.ReadAllBytes(Path.Combine(DataPath, "Customers", "Vellalor.png")), File.ReadAllBytes(ClientFile("Data", "Vellalor.png")));
            Assert.Equal(File.ReadAllText(Path.Combine(DataPath, "Customers", "belsaTroHelp.html")), File.ReadAllText(ClientFile("Data", "belsaTroHelp.html")));
            // A log ending with Closing belsaTro shows that the program shut down normally once
            // its window closed.
            Assert.EndsWith("Closing belsaTro", TodaysLog().TrimEnd());
        }

        [Fact]
        public void Start_WithoutServer_ShowsTheFatalErrorAndLogsTheException()
        {
            ResetClient();

            Assert.Equal(new[] { FatalError, "OK" }, RunProgram());
            var exceptionLog = TodaysLog(".exception");
            Assert.Contains(FatalError, exceptionLog);
            Assert.Contains("System.Net.WebException", exceptionLog);
        }

        [Fact]
        public void SecondStart_ReusesTheSavedDevice()
        {
            ResetClient();
            using (Start())
            {
                RunProgram();
                // The second run still shows device 1 and only one device is registered, so the
                // saved Device.xml was reused.
                Assert.Equal("Device 1 (" + Environment.MachineName + ")", RunProgram()[2]);
                Assert.Equal(1, RegisteredDevices());
            }
        }

        [Fact]
        public void Start_WithADeviceTheServerDoesNotKnow_EndsOnTheFatalPath()
        {
            ResetClient();
            File.WriteAllText(ClientFile("Data", "Device.xml"), "<Device><Id>1</Id><Key>forged</Key><Name>other</Name></Device>");
            using (Start())
            {
                Assert.Equal(new[] { FatalError, "OK" }, RunProgram());
            }

            Assert.Contains("(401) Unauthorized", TodaysLog(".exception"));
        }

        [Fact]
        public void Start_TakesTheCustomerLogoNamedByTheBadgeOverrideAndKeepsFilesAlreadyThere()
        {
            ResetClient();
            File.WriteAllText(ClientFile("Data", "belsaTroHelp.html"), "local help");
            using (Start())
            {
                File.WriteAllText(Path.Combine(DataPath, "Configuration.xml"), "<Configuration><Customer><BadgeOverride>Acme</BadgeOverride></Customer></Configuration>");
                File.Copy(Path.Combine(DataPath, "Customers", "Vellalor.png"), Path.Combine(DataPath, "Customers", "Acme.png"));
                Assert.Equal("image", RunProgram()[1]);
            }

            // The logo is fetched under the override's name, and Vellalor.png is not fetched at
            // all.
            Assert.True(File.Exists(ClientFile("Data", "Acme.png")));
            Assert.False(File.Exists(ClientFile("Data", "Vellalor.png")));
            // A file already in Data is not fetched again, so the local help text remains.
            Assert.Equal("local help", File.ReadAllText(ClientFile("Data", "belsaTroHelp.html")));
        }
    }
}
