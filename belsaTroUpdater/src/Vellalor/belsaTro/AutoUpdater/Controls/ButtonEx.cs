using System.Windows.Forms;
using Vellalor.belsaTro.AutoUpdater.Utils;

namespace Vellalor.belsaTro.AutoUpdater.Controls
{
    /// <summary>
    /// Classe redéfinissant <seealso cref="Button" />.
    /// Log l'utilisation de chaque bouton
    /// </summary>
    internal class ButtonEx : Button
    {
        /// <summary>
        /// Se produit lorsque l'utilisateur clique sur le bouton.
        /// </summary>
        /// <param name="e">Un <see cref="T:System.EventArgs" /> qui contient les données d’événement.</param>
        protected override void OnClick(System.EventArgs e)
        {
            // The click is logged before base.OnClick runs, so the entry is written even if a
            // Click handler throws. Text is used when it has content, otherwise the control Name
            // identifies the button.
            Log.Add(
                string.Format("User clicked on '{0}'", !string.IsNullOrEmpty(Text) ? Text : Name),
                LogMessageType.Debug);
            base.OnClick(e);
        }
    }
}
