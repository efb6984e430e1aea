using System;
using Vellalor.belsaTro.Data;

namespace Vellalor.belsaTro.Modules.ModuleSessions.Controllers
{
    /// <summary>
    /// The device's session on the web server.
    /// </summary>
    public interface IModulesSession : IDisposable
    {
        /// <summary>
        /// Begins opening the session.
        /// </summary>
        IAsyncResult BeginEnsure(IApplicationCredentials credentials, AsyncCallback callback, object state);

        /// <summary>
        /// Ends opening the session, handing back its failure instead of throwing it.
        /// </summary>
        void EndEnsure(IAsyncResult result, out Exception exception);
    }
}
