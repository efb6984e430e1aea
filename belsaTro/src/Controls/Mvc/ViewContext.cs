/*
 * Wraps the screen that an app's windows are centred on; instances come only from FromScreen, and
 * the screen never changes afterwards.
 */
using System.Windows.Forms;

namespace Vellalor.belsaTro.Controls.Mvc
{
    /// <summary>
    /// Where an app's views show.
    /// </summary>
    public class ViewContext
    {
        private ViewContext(Screen screen)
        {
            Screen = screen;
        }

        public Screen Screen { get; }

        public static ViewContext FromScreen(Screen screen)
        {
            return new ViewContext(screen);
        }
    }
}
