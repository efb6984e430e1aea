using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Vellalor.belsaTro.Controllers;
using Vellalor.belsaTro.Data;
using Vellalor.belsaTro.Modules.App;
using Vellalor.belsaTro.Utilities;
using Vellalor.belsaTro.Utilities.Providers;
using Xunit;
using static Vellalor.belsaTro.Tests.StandIn;

namespace Vellalor.belsaTro.Tests
{
    public class FileSyncTests : IMessageDisplayHandler
    {
        private readonly List<string> _Messages = new List<string>();

        public FileSyncTests()
        {
            MessageHandler.RegisterCustomDisplayHandler(this);
            ResetClient();
        }

        void IMessageDisplayHandler.Show(string message)
        {
            // Locked because a test reads the list while the sync is still running.
            lock (_Messages) _Messages.Add(message);
        }

        /// <summary>
        /// Registers this machine with the stand-in as belsaTro's startup does, and gives the device's credentials.
        /// </summary>
        private static IApplicationDeviceCredentials RegisterDevice()
        {
            // The device comes from EnsureDevice under anonymous credentials. The provider then
            // turns it into the device credentials that FileSync.Start takes.
            var device = ApplicationUpdater.EnsureDevice(ApplicationCredentialsProvider.Anonymous);
            return (IApplicationDeviceCredentials)new ApplicationCredentialsProvider().GetItem(null, device);
        }

        private static string Write(string content, int ageInDays, params string[] parts)
        {
            var file = ClientFile(parts);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, content);
            // Backdated: 2 days counts as old enough to upload and 0 days does not, as the first
            // test checks.
            File.SetLastWriteTime(file, DateTime.Now.AddDays(-ageInDays));
            return file;
        }

        private static string Stored(params string[] parts)
        {
            return Path.Combine(DataPath, "Files", "1", Path.Combine(parts));
        }

        private static void Sync(FileSync sync, IEnumerable<string> files)
        {
            sync.Start(RegisterDevice());
            // WaitFor gives up after 30 seconds without failing, so the asserts that follow report
            // a timeout.
            WaitFor(() => files.All(x => !File.Exists(x)), 30);
        }

        [Fact]
        public void Start_UploadsTheOldFilesOfEachLocationAndDeletesThem()
        {
            // One old file per location. Logs keeps its folder name in the store and Data files
            // land at the top. Both backup folders land under Backups without their subfolders, as
            // the Stored paths below show.
            var files = new[]
            {
                Write("log", 2, "Logs", "Log20200101.txt"), Write("send", 2, "Logs", "a.send"), Write("scan", 2, "Data", "BadScan1.dat"),
                Write("zip", 2, "Backups", "sub", "a.zip"), Write("fallback", 2, "FallbackBackups", "b.zip")
            };
            // Written today, so it is too young to upload and must stay.
            var young = Write("young", 0, "Backups", "young.zip");
            using (Start())
            using (var sync = new FileSync())
            {
                Sync(sync, files);
            }

            Assert.All(files, x => Assert.False(File.Exists(x)));
            Assert.Equal(new[] { "log", "send", "scan", "zip", "fallback" }, new[]
            {
                Stored("Logs", "Log20200101.txt"), Stored("Logs", "a.send"), Stored("BadScan1.dat"), Stored("Backups", "a.zip"), Stored("Backups", "b.zip")
            }.Select(File.ReadAllText));
            Assert.True(File.Exists(young));
            Assert.False(File.Exists(Stored("Backups", "young.zip")));
            // No shown message means no failure was reported to the user.
            Assert.Empty(_Messages);
        }

        [Fact]
        public void Sync_ClosesABatchOncePastMaxSyncSize()
        {
            // Three 10-byte files with a 15-byte limit. The first batch takes a (10, not past 15),
            // then b (20, past 15), and closes. c then goes alone, giving the 2-then-1 lines
            // checked below.
            var files = new[] { Write("0123456789", 2, "Logs", "a.send"), Write("0123456789", 2, "Logs", "b.send"), Write("0123456789", 2, "Logs", "c.send") };
            using (var server = Start())
            using (var sync = new FileSync { MaxSyncSize = 15 })
            {
                Sync(sync, files);
                // Null lines are skipped because redirected output reports its end as null data.
                Assert.Equal(new[] { "Device 1 sent 2 files: 2 stored, 0 already held.", "Device 1 sent 1 files: 1 stored, 0 already held." },
                    server.Output.Where(x => x != null && x.StartsWith("Device")));
            }
        }

        [Fact]
        public void Sync_DeletesAFileTheServerAlreadyHoldsWithoutStoringItAgain()
        {
            var files = new[] { Write("client", 2, "Logs", "LogHeld.txt"), Write("new", 2, "Logs", "LogNew.txt") };
            using (var server = Start())
            using (var sync = new FileSync())
            {
                Directory.CreateDirectory(Stored("Logs"));
                File.WriteAllText(Stored("Logs", "LogHeld.txt"), "server");
                Sync(sync, files);
                Assert.Contains("Device 1 sent 2 files: 1 stored, 1 already held.", server.Output);
            }

            Assert.All(files, x => Assert.False(File.Exists(x)));
            Assert.Equal("server", File.ReadAllText(Stored("Logs", "LogHeld.txt")));
            Assert.Equal("new", File.ReadAllText(Stored("Logs", "LogNew.txt")));
        }

        [Fact]
        public void Sync_WithTheServerStopped_KeepsTheFilesAndTriesAgainAfterItsInitialDelay()
        {
            var file = Write("log", 2, "Logs", "Log20200101.txt");
            IApplicationDeviceCredentials credentials;
            using (Start())
            {
                credentials = RegisterDevice();
            }

            using (var sync = new FileSync())
            {
                sync.Start(credentials);
                // The failed upload shows up in the day's .exception log and as a message, while
                // the file stays.
                WaitFor(() => TodaysLog(".exception").Length > 0, 30);
                Assert.Contains("System.Net.WebException", TodaysLog(".exception"));
                Assert.NotEmpty(_Messages);
                Assert.True(File.Exists(file));

                // Restart keeps the data folder, so device 1 is still registered and the later
                // retry succeeds.
                using (Restart())
                {
                    WaitFor(() => !File.Exists(file), 30);
                }
            }

            Assert.False(File.Exists(file));
            Assert.Equal("log", File.ReadAllText(Stored("Logs", "Log20200101.txt")));
        }
    }
}
