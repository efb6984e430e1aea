/*
 * Shows a message in a borderless modal window on the UI thread. The window is built with
 * LabelProvider.Default and ComponentProvider.Default, so it matches the installed style.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Vellalor.belsaTro.Utilities;

namespace Vellalor.belsaTro.Controls.Metro
{
    /// <summary>
    /// Shows messages in a flat window built from the providers, on the UI thread.
    /// </summary>
    public class MetroMessageDisplayHandler : IMessageDisplayHandler
    {
        public void Show(string message)
        {
            // The first open form stands for the UI thread; with no form open, the window is built
            // on the calling thread.
            var owner = Application.OpenForms.Cast<Form>().FirstOrDefault();
            if (owner != null && owner.InvokeRequired)
            {
                // Invoke blocks the caller until the window on the UI thread closes.
                owner.Invoke(new Action<string>(Show), message);
                return;
            }

            using (var window = new Form())
            {
                window.Text = Application.ProductName;
                window.FormBorderStyle = FormBorderStyle.None;
                window.StartPosition = FormStartPosition.CenterScreen;
                window.BackColor = Color.White;
                window.ClientSize = new Size(480, 160);
                var text = LabelProvider.Default.CreateLabel<Label>(message);
                text.AutoSize = false;
                text.Dock = DockStyle.Fill;
                text.Padding = new Padding(16);
                var ok = ComponentProvider.Default.CreateButton("OK");
                ok.Dock = DockStyle.Bottom;
                ok.DialogResult = DialogResult.OK;
                // Adding the filled label before the bottom-docked button lets the button take its
                // strip first, so the label fills only the rest.
                window.Controls.Add(text);
                window.Controls.Add(ok);
                window.AcceptButton = ok;
                window.ShowDialog();
            }
        }
    }
}
