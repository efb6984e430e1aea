using Vellalor.belsaTro.Data;

namespace Vellalor.belsaTro.Utilities.Providers
{
    /// <summary>
    /// Gives the credentials of the calls to the web server.
    /// </summary>
    public class ApplicationCredentialsProvider
    {
        /// <summary>
        /// Gets the credentials without a device: enough for the time, the configuration and registering a device.
        /// </summary>
        public static IApplicationCredentials Anonymous { get; } = new AnonymousCredentials();

        /// <summary>
        /// Gets the credentials of the device.
        /// </summary>
        /// <param name="userId">The user signed in on the device; null for the device alone.</param>
        /// <param name="device">The device.</param>
        public IApplicationCredentials GetItem(int? userId, IDevice device)
        {
            return new DeviceCredentials(device);
        }

        private class AnonymousCredentials : IApplicationCredentials
        {
        }

        private class DeviceCredentials : IApplicationDeviceCredentials
        {
            public DeviceCredentials(IDevice device)
            {
                Device = device;
            }

            public IDevice Device { get; }
        }
    }
}
