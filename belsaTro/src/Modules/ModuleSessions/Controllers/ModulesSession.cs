using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Vellalor.belsaTro.Controls.Mvc.App.Controllers;
using Vellalor.belsaTro.Data;
using Vellalor.belsaTro.Utilities;

namespace Vellalor.belsaTro.Modules.ModuleSessions.Controllers
{
    /// <summary>
    /// Opens the device's session on the web server, asynchronously.
    /// </summary>
    public class ModulesSession : Disposable, IModulesSession
    {
        private readonly IEnumerable<string> _Modules;
        private readonly ISynchronizeInvoke _SynchronizingObject;

        /// <param name="app">The app that owns the session.</param>
        /// <param name="modules">The modules opened in the session; null for none.</param>
        /// <param name="synchronizingObject">What the callback is invoked through; null to invoke it on the worker thread.</param>
        public ModulesSession(IApp app, IEnumerable<string> modules, ISynchronizeInvoke synchronizingObject)
        {
            _Modules = modules;
            _SynchronizingObject = synchronizingObject;
        }

        public IAsyncResult BeginEnsure(IApplicationCredentials credentials, AsyncCallback callback, object state)
        {
            var task = Task.Factory.StartNew(x => Data.DataAccess.Utilities.OpenSession(credentials, _Modules == null ? null : new List<string>(_Modules)), state);
            if (callback != null)
            {
                task.ContinueWith(x =>
                {
                    if (_SynchronizingObject != null)
                        _SynchronizingObject.Invoke(callback, new object[] { x });
                    else
                        callback(x);
                });
            }
            return task;
        }

        public void EndEnsure(IAsyncResult result, out Exception exception)
        {
            exception = null;
            try
            {
                ((Task)result).Wait();
            }
            catch (AggregateException x)
            {
                exception = x.InnerException;
            }
        }
    }
}
