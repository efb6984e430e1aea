/// <summary>
/// The configuration that the web server gives belsaTro.
/// </summary>
public class Configuration
{
    /// <summary>
    /// Gets or sets the configuration fetched at startup.
    /// </summary>
    public static Configuration Current { get; set; }

    public CustomerConfiguration Customer { get; set; }

    public class CustomerConfiguration
    {
        /// <summary>
        /// Gets or sets the name that, when set, replaces the customer name in the logo's file name.
        /// </summary>
        public string BadgeOverride { get; set; }
    }
}
