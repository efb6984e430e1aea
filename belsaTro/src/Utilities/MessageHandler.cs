using System.Windows.Forms;

namespace Vellalor.belsaTro.Utilities
{
    /// <summary>
    /// Shows messages to the user: through the registered display handler, else in a message box.
    /// </summary>
    public static class MessageHandler
    {
        private static IMessageDisplayHandler _CustomDisplayHandler;

        public static void RegisterCustomDisplayHandler(IMessageDisplayHandler handler)
        {
            _CustomDisplayHandler = handler;
        }

        public static void Show(string message)
        {
            if (_CustomDisplayHandler != null)
                _CustomDisplayHandler.Show(message);
            else
                MessageBox.Show(message, Application.ProductName);
        }
    }

    /// <summary>
    /// Shows a message to the user.
    /// </summary>
    public interface IMessageDisplayHandler
    {
        void Show(string message);
    }
}
