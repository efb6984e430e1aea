namespace Vellalor.belsaTro
{
    /// <summary>
    /// The kind of a line written by <see cref="Log" />.
    /// </summary>
    public enum LogMessageType
    {
        Debug,
        Information
    }
}
