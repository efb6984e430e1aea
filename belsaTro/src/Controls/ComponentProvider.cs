using System.Windows.Forms;

namespace Vellalor.belsaTro.Controls
{
    /// <summary>
    /// Makes the buttons of the views.
    /// </summary>
    public class ComponentProvider
    {
        public static ComponentProvider Default { get; set; } = new ComponentProvider();

        public virtual Button CreateButton(string text)
        {
            return new Button { Text = text, AutoSize = true };
        }
    }
}
