using System;

namespace Vellalor.belsaTro.Controls.Mvc.App.Controllers
{
    /// <summary>
    /// An application that runs its views in a context.
    /// </summary>
    public interface IApp : IDisposable
    {
        /// <summary>
        /// Runs the application; false, with the error, when it failed.
        /// </summary>
        bool TryInvoke<T>(ViewContext context, object[] args, out Exception error, out T result);
    }
}
