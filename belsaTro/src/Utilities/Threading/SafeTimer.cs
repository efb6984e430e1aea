/*
 * Wraps a System.Threading.Timer that starts disabled and fires once per StartSingle. The callback
 * runs on a pool thread, and its exceptions go to ExceptionHandler.Handle.
 */
using System;
using System.Threading;

namespace Vellalor.belsaTro.Utilities.Threading
{
    /// <summary>
    /// A one-shot timer whose callback's exceptions go to <see cref="ExceptionHandler.Handle" />.
    /// </summary>
    public sealed class SafeTimer : IDisposable
    {
        private readonly TimerCallback _Callback;
        private readonly Timer _Timer;

        public SafeTimer(TimerCallback callback)
        {
            _Callback = callback;
            _Timer = new Timer(OnTimer, null, Timeout.Infinite, Timeout.Infinite);
        }

        /// <summary>
        /// Runs the action once after the delay.
        /// </summary>
        public static void InvokeSingle(Action action, TimeSpan delay)
        {
            SafeTimer timer = null;
            timer = new SafeTimer(state =>
            {
                // The timer is disposed before the action runs, so it is released even when the
                // action throws. The variable is assigned before StartSingle, so it is set by the
                // time this runs.
                timer.Dispose();
                action();
            });
            timer.StartSingle(delay);
        }

        public void StartSingle(TimeSpan delay)
        {
            // An infinite period makes this a single firing after the delay; calling it again
            // restarts the delay.
            _Timer.Change(delay, Timeout.InfiniteTimeSpan);
        }

        public void Stop()
        {
            _Timer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        public void Dispose()
        {
            _Timer.Dispose();
        }

        private void OnTimer(object state)
        {
            try
            {
                _Callback(state);
            }
            catch (Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }
    }
}
