using System;

namespace Vellalor.belsaTro.Utilities.Versioning
{
    /// <summary>
    /// A failure due to a version that the server does not serve.
    /// </summary>
    public class VersionException : Exception
    {
        public VersionException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Tells whether the exception, or one of its inner exceptions, is a <see cref="VersionException" />.
        /// </summary>
        public static bool IsVersionException(Exception exception)
        {
            for (var x = exception; x != null; x = x.InnerException)
            {
                if (x is VersionException)
                    return true;
            }

            return false;
        }
    }
}
