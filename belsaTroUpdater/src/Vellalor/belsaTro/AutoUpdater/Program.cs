/*
 * Sets up Windows Forms rendering, logs a start marker, then runs Updater.ProcessUpdates while a
 * handler for unhandled exceptions is attached. An exception thrown by the update run is caught
 * and logged with its message, so it does not end the process.
 */
using System;
using System.Windows.Forms;

namespace Vellalor.belsaTro.AutoUpdater
{
    static class Program
    {
        /// <summary>
        ///  Main Method of AutoUpdater.
        ///  Block 1 explanation : Try-catch block to start AutoUpdates
        /// </summary>
        [STAThread]
        static void Main(params string[] args)
        {
            Application.EnableVisualStyles();
            // Both calls must come before any window is created, or
            // SetCompatibleTextRenderingDefault throws.
            Application.SetCompatibleTextRenderingDefault(false);

            try
            {
                Log.Add("*************Starting belsaTroUpdater process***************", LogMessageType.Debug);

                AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;

                Updater.ProcessUpdates();

                // This line runs only if ProcessUpdates returns normally, so after an exception
                // the handler stays attached.
                AppDomain.CurrentDomain.UnhandledException -= OnUnhandledException;
            }
            catch (Exception e)
            {
                Log.Add(string.Format("EXCEPTION : Unable to start diBgiTICKET Updater. Exception : {0}.", e.Message), LogMessageType.Debug);
            }
        }

        private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Shows a fixed text with none of the exception's details.
            MessageBox.Show("UnhandledException");
        }
    }
}
