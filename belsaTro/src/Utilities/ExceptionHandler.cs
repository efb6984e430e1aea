using System;
using System.Net;
using System.Net.Sockets;

namespace Vellalor.belsaTro.Utilities
{
    public static class ExceptionHandler
    {
        /// <summary>
        /// Writes the exception to the day's exception log, Log&lt;yyyyMMdd&gt;.exception.txt, and shows its message.
        /// </summary>
        public static void Handle(Exception exception)
        {
            Log.Append(".exception", exception.ToString());
            MessageHandler.Show(exception.Message);
        }

        /// <summary>
        /// Tells whether the exception, or one of its inner exceptions, is a failure to reach the server.
        /// </summary>
        public static bool IsConnectionError(Exception exception)
        {
            for (var x = exception; x != null; x = x.InnerException)
            {
                var webException = x as WebException;
                if (x is SocketException || (webException != null && (webException.Status == WebExceptionStatus.ConnectFailure
                    || webException.Status == WebExceptionStatus.NameResolutionFailure || webException.Status == WebExceptionStatus.Timeout)))
                    return true;
            }

            return false;
        }
    }
}
