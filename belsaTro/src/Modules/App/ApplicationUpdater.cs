namespace Vellalor.belsaTro.Modules.App
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Native;
    using System.Net;
    using System.Xml.Serialization;
    using Vellalor.belsaTro.Data;
    using Vellalor.belsaTro.Data.DataAccess;
    using Vellalor.belsaTro.Data.DataObjects;

    /// <summary>
    /// The startup checks against the web server.
    /// </summary>
    public static class ApplicationUpdater
    {
        private const string DEVICE_FILE = "Device.xml";
        private static readonly TimeSpan _MaximumClockDifference = TimeSpan.FromMinutes(1);
        private static DateTime _ServerTime;
        private static Stopwatch _SinceServerTime;

        /// <summary>
        /// Gets how far the system clock is from the server's.
        /// </summary>
        private static TimeSpan ClockDifference
        {
            get { return (_ServerTime + _SinceServerTime.Elapsed - DateTime.UtcNow).Duration(); }
        }

        /// <summary>
        /// Asks the server's time, and sets the system clock to it when it is off by more than a minute.
        /// </summary>
        public static void EnsureSystemTime(IApplicationCredentials credentials)
        {
            _ServerTime = Utilities.GetServerTime(credentials).ToUniversalTime();
            _SinceServerTime = Stopwatch.StartNew();
            if (ClockDifference > _MaximumClockDifference)
            {
                Log.Add(string.Format("Setting the system time to the server's, {0:u}.", _ServerTime));
                Win32.SetSystemTime(_ServerTime + _SinceServerTime.Elapsed);
            }
        }

        /// <summary>
        /// Throws when the system clock is still off from the server's.
        /// </summary>
        public static void VerifySystemTime()
        {
            if (ClockDifference > _MaximumClockDifference)
                throw new InvalidOperationException(string.Format("The system time is off by {0} from the server's time.", ClockDifference));
        }

        public static void EnsureConfiguration(IApplicationCredentials credentials)
        {
            global::Configuration.Current = Utilities.GetConfiguration(credentials);
        }

        /// <summary>
        /// Loads the device saved in the data folder, else registers this machine with the server and saves it.
        /// </summary>
        public static IDevice EnsureDevice(IApplicationCredentials credentials)
        {
            var file = Path.Combine(AppConfig.DataPath, DEVICE_FILE);
            var serializer = new XmlSerializer(typeof(Device));
            if (File.Exists(file))
            {
                using (var stream = File.OpenRead(file))
                    return (Device)serializer.Deserialize(stream);
            }

            var device = Utilities.RegisterDevice(credentials, new Device { Name = Environment.MachineName });
            using (var stream = File.Create(file))
                serializer.Serialize(stream, device);
            Log.Add(string.Format("Registered as {0}.", device));
            return device;
        }

        /// <summary>
        /// Downloads each missing file from its address.
        /// </summary>
        public static void EnsureFiles(IDictionary<FileInfo, Uri> files)
        {
            using (var client = new WebClient())
            {
                foreach (var file in files)
                {
                    if (!file.Key.Exists)
                        client.DownloadFile(file.Value, file.Key.FullName);
                }
            }
        }
    }
}
