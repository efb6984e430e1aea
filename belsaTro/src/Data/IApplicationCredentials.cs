namespace Vellalor.belsaTro.Data
{
    /// <summary>
    /// The credentials of a call to the web server; anonymous ones carry no device.
    /// </summary>
    public interface IApplicationCredentials
    {
    }

    /// <summary>
    /// The credentials of a registered device.
    /// </summary>
    public interface IApplicationDeviceCredentials : IApplicationCredentials
    {
        IDevice Device { get; }
    }
}
