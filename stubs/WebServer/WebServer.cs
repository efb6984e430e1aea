// Stand-in for belsaTro's web server, which can't be had here: a small HttpListener server on this
// machine that serves a data folder. It keeps its own clock, serves Configuration.xml and the files of
// Customers/, registers devices in Devices.xml, refuses device calls without valid credentials (401),
// opens sessions and stores uploaded files under Files/<device id>/<target path>/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Xml.Serialization;
using Vellalor.belsaTro.Data.DataObjects;

namespace Vellalor.belsaTro.Stubs
{
    public class WebServer : IDisposable
    {
        private readonly string _DataPath;
        private readonly HttpListener _Listener = new HttpListener();
        private readonly XmlSerializer _DevicesSerializer = new XmlSerializer(typeof(List<Device>));

        public WebServer(string dataPath, int port)
        {
            _DataPath = Path.GetFullPath(dataPath);
            _Listener.Prefixes.Add(string.Format("http://localhost:{0}/", port));
        }

        public static void Main(string[] args)
        {
            using (var server = new WebServer(args[0], int.Parse(args[1])))
            {
                server.Start();
                Console.WriteLine("Serving {0} on port {1}.", server._DataPath, args[1]);
                Thread.Sleep(Timeout.Infinite);
            }
        }

        public void Start()
        {
            _Listener.Start();
            new Thread(() =>
            {
                while (_Listener.IsListening)
                {
                    try
                    {
                        Handle(_Listener.GetContext());
                    }
                    catch (HttpListenerException)
                    {
                    }
                    catch (ObjectDisposedException)
                    {
                    }
                }
            }) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            _Listener.Close();
        }

        private void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;
            var path = request.Url.AbsolutePath.Trim('/');
            Console.WriteLine("{0} /{1}", request.HttpMethod, path);
            try
            {
                if (request.HttpMethod == "GET" && path == "Time")
                    Reply(response, DateTime.UtcNow);
                else if (request.HttpMethod == "GET" && (path == "Configuration" || path.StartsWith("Customers/")))
                    ReplyFile(response, Path.Combine(_DataPath, path == "Configuration" ? "Configuration.xml" : path));
                else if (request.HttpMethod == "POST" && path == "Devices")
                    Reply(response, Register(Read<Device>(request)));
                else if (request.HttpMethod == "POST" && (path == "Sessions" || path == "Files"))
                {
                    var device = Authenticate(request);
                    if (device == null)
                        response.StatusCode = 401;
                    else if (path == "Sessions")
                        Reply(response, Guid.NewGuid());
                    else
                        Reply(response, Store(device, Read<SyncedFileCollection>(request)));
                }
                else
                    response.StatusCode = 404;
            }
            catch (Exception x)
            {
                Console.WriteLine(x);
                response.StatusCode = 500;
            }
            response.Close();
        }

        private List<Device> Devices
        {
            get
            {
                var file = Path.Combine(_DataPath, "Devices.xml");
                if (!File.Exists(file))
                    return new List<Device>();
                using (var stream = File.OpenRead(file))
                    return (List<Device>)_DevicesSerializer.Deserialize(stream);
            }
            set
            {
                using (var stream = File.Create(Path.Combine(_DataPath, "Devices.xml")))
                    _DevicesSerializer.Serialize(stream, value);
            }
        }

        private Device Register(Device device)
        {
            var devices = Devices;
            device.Id = devices.Count == 0 ? 1 : devices.Max(x => x.Id) + 1;
            device.Key = Guid.NewGuid().ToString("N");
            devices.Add(device);
            Devices = devices;
            Console.WriteLine("Registered device {0} ({1}).", device.Id, device.Name);
            return device;
        }

        private Device Authenticate(HttpListenerRequest request)
        {
            return Devices.FirstOrDefault(x => x.Id.ToString() == request.Headers["X-Device-Id"] && x.Key == request.Headers["X-Device-Key"]);
        }

        /// <summary>
        /// Stores each file not yet held under the device and its target path. The answer gives the
        /// client's own description of a file already held (same name and size), and the server's
        /// description of a file stored.
        /// </summary>
        private SyncedFileCollection Store(Device device, SyncedFileCollection files)
        {
            var answer = new SyncedFileCollection();
            var stored = 0;
            foreach (var file in files)
            {
                var folder = Path.Combine(_DataPath, "Files", device.Id.ToString(), file.TargetPath ?? string.Empty);
                var target = new FileInfo(Path.Combine(folder, file.Name));
                if (!target.Exists || target.Length != file.Size)
                {
                    Directory.CreateDirectory(folder);
                    File.WriteAllBytes(target.FullName, file.Content);
                    file.Path = folder;
                    stored++;
                }
                file.Content = null;
                answer.Add(file);
            }
            Console.WriteLine("Device {0} sent {1} files: {2} stored, {3} already held.", device.Id, files.Count, stored, files.Count - stored);
            return answer;
        }

        private static T Read<T>(HttpListenerRequest request)
        {
            return (T)new XmlSerializer(typeof(T)).Deserialize(request.InputStream);
        }

        private static void Reply(HttpListenerResponse response, object body)
        {
            response.ContentType = "application/xml";
            new XmlSerializer(body.GetType()).Serialize(response.OutputStream, body);
        }

        private static void ReplyFile(HttpListenerResponse response, string file)
        {
            if (!File.Exists(file))
            {
                response.StatusCode = 404;
                return;
            }
            var content = File.ReadAllBytes(file);
            response.OutputStream.Write(content, 0, content.Length);
        }
    }
}
