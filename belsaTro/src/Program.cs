/*
 * Configures Metro-style message display, components and labels, then runs the application's
 * controller on the primary screen with the command-line arguments. If that run fails with an
 * exception, it is reported as a fatal error.
 */
namespace Vellalor.belsaTro
{
    using System;
    using System.Linq;
    using System.Windows.Forms;
    using Vellalor.belsaTro.Controllers;
    using Vellalor.belsaTro.Controls;
    using Vellalor.belsaTro.Controls.Metro;
    using Vellalor.belsaTro.Controls.Mvc;
    using Vellalor.belsaTro.Controls.Mvc.App.Controllers;
    using Vellalor.belsaTro.Data;
    using Vellalor.belsaTro.Utilities;
    using Vellalor.belsaTro.Utilities.Net;

    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(params string[] args)
        {
            // Windows Forms requires this before any window is created; false selects GDI-based
            // text rendering.
            Application.SetCompatibleTextRenderingDefault(false);
            MessageHandler.RegisterCustomDisplayHandler(new MetroMessageDisplayHandler());
            ComponentProvider.Default = new MetroComponentProvider();
            LabelProvider.Default = new MetroLabelProvider();
            OnLoad(args);
        }

        private static void OnLoad(params string[] args)
        {
            using (IApp mvcApp = new belsaTroController())
            {
                // A fatal error is reported only when TryInvoke fails and also supplies an
                // exception. A failure with a null error passes silently, and the using block
                // disposes the controller either way.
                if (!mvcApp.TryInvoke<object>(ViewContext.FromScreen(Screen.PrimaryScreen), args.Cast<object>().ToArray(), out Exception error, out var result) && error != null)
                {
                    ExceptionHandler.Handle(new Exception("belsaTro has encountered a fatal error and will now close.", error));
                }
            }
        }

    }
}
