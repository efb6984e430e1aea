namespace Vellalor.belsaTro.Data.DataAccess
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Xml.Serialization;
    using Vellalor.belsaTro.Data.DataObjects;

    /// <summary>
    /// The calls to the web server at <see cref="AppConfig.BaseUri" />. Bodies are XML; a device's
    /// credentials travel as request headers.
    /// </summary>
    public static class Utilities
    {
        private const string DeviceIdHeader = "X-Device-Id";
        private const string DeviceKeyHeader = "X-Device-Key";

        public static DateTime GetServerTime(IApplicationCredentials credentials)
        {
            return Send<DateTime>("GET", "Time", credentials, null);
        }

        public static global::Configuration GetConfiguration(IApplicationCredentials credentials)
        {
            return Send<global::Configuration>("GET", "Configuration", credentials, null);
        }

        public static Device RegisterDevice(IApplicationCredentials credentials, Device device)
        {
            return Send<Device>("POST", "Devices", credentials, device);
        }

        /// <summary>
        /// Opens the device's session with the given modules, and returns its id.
        /// </summary>
        public static Guid OpenSession(IApplicationCredentials credentials, List<string> modules)
        {
            return Send<Guid>("POST", "Sessions", credentials, modules);
        }

        /// <summary>
        /// Uploads the files; the answer holds the client's own description of each file the server
        /// already held, and the server's description of each file it stored.
        /// </summary>
        public static SyncedFileCollection SyncFiles(IApplicationCredentials credentials, SyncedFileCollection files)
        {
            foreach (var file in files)
                file.Content = File.ReadAllBytes(Path.Combine(file.Path, file.Name));
            return Send<SyncedFileCollection>("POST", "Files", credentials, files);
        }

        private static T Send<T>(string method, string path, IApplicationCredentials credentials, object body)
        {
            var request = WebRequest.Create(new Uri(AppConfig.BaseUri, path));
            request.Method = method;
            var deviceCredentials = credentials as IApplicationDeviceCredentials;
            if (deviceCredentials != null)
            {
                request.Headers[DeviceIdHeader] = deviceCredentials.Device.Id.ToString();
                request.Headers[DeviceKeyHeader] = deviceCredentials.Device.Key;
            }
            if (body != null)
            {
                request.ContentType = "application/xml";
                using (var stream = request.GetRequestStream())
                    new XmlSerializer(body.GetType()).Serialize(stream, body);
            }
            else if (method != "GET")
                request.ContentLength = 0;

            using (var response = request.GetResponse())
            using (var stream = response.GetResponseStream())
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
        }
    }
}
