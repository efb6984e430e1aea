/*
 * Base for disposable types: the first Dispose call runs Dispose(true), and later calls do
 * nothing.
 */
using System;
using System.Threading;

namespace Vellalor.belsaTro.Utilities
{
    /// <summary>
    /// An <see cref="IDisposable" /> whose <see cref="Dispose(bool)" /> runs once.
    /// </summary>
    public abstract class Disposable : IDisposable
    {
        private int _Disposed;

        public void Dispose()
        {
            // The atomic exchange lets only one caller through, even when several threads dispose
            // at once.
            if (Interlocked.Exchange(ref _Disposed, 1) == 0)
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
