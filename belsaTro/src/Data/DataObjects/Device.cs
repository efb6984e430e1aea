namespace Vellalor.belsaTro.Data.DataObjects
{
    /// <summary>
    /// The record of a device, as the web server and the data folder keep it.
    /// </summary>
    public class Device : IDevice
    {
        public int Id { get; set; }
        public string Key { get; set; }
        public string Name { get; set; }

        public override string ToString()
        {
            return string.Format("Device {0} ({1})", Id, Name);
        }
    }
}
