namespace Vellalor.belsaTro.Data
{
    /// <summary>
    /// A machine registered with the web server.
    /// </summary>
    public interface IDevice
    {
        int Id { get; }
        string Key { get; }
        string Name { get; }
    }
}
