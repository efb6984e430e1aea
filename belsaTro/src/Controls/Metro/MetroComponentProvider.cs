/*
 * Builds buttons that are flat, borderless and white on the accent colour in Segoe UI. Set as
 * ComponentProvider.Default, it styles the buttons that the message window and the main window
 * make.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Vellalor.belsaTro.Controls.Metro
{
    /// <summary>
    /// Makes flat, accent-coloured buttons.
    /// </summary>
    public class MetroComponentProvider : ComponentProvider
    {
        public static readonly Color AccentColor = Color.FromArgb(0, 114, 198);

        public override Button CreateButton(string text)
        {
            // The base supplies the text and AutoSize, so the padding below widens the auto-sized
            // button.
            var button = base.CreateButton(text);
            button.FlatStyle = FlatStyle.Flat;
            button.FlatAppearance.BorderSize = 0;
            button.BackColor = AccentColor;
            button.ForeColor = Color.White;
            button.Font = new Font("Segoe UI", 10F);
            button.Padding = new Padding(12, 4, 12, 4);
            return button;
        }
    }
}
