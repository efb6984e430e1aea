using System.Drawing;
using System.Windows.Forms;

namespace Vellalor.belsaTro.Controls.Metro
{
    /// <summary>
    /// Makes Segoe UI labels and links.
    /// </summary>
    public class MetroLabelProvider : LabelProvider
    {
        public override T CreateLabel<T>(string text)
        {
            var label = base.CreateLabel<T>(text);
            label.Font = new Font("Segoe UI", 10F);
            return label;
        }
    }
}
