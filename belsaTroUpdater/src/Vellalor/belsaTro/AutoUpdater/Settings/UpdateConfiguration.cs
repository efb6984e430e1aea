using System.Collections.Generic;

namespace Vellalor.belsaTro.AutoUpdater.Settings
{
    /// <summary>
    /// How an update is applied.
    /// </summary>
    internal class UpdateConfiguration
    {
        /// <summary>
        /// Gets the applications that must be closed before the update.
        /// </summary>
        public AutoCloseApplicationConfiguration AutoCloseApplication { get; } = new AutoCloseApplicationConfiguration();
    }

    internal class AutoCloseApplicationConfiguration
    {
        /// <summary>
        /// Gets or sets the names of the processes that must not run during the update.
        /// </summary>
        public IEnumerable<string> ProcessNames { get; set; }
    }
}
