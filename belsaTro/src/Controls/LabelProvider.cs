using System.Windows.Forms;

namespace Vellalor.belsaTro.Controls
{
    /// <summary>
    /// Makes the labels and links of the views.
    /// </summary>
    public class LabelProvider
    {
        public static LabelProvider Default { get; set; } = new LabelProvider();

        public virtual T CreateLabel<T>(string text) where T : Label, new()
        {
            return new T { Text = text, AutoSize = true };
        }
    }
}
