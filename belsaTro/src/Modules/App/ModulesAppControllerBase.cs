/*
 * Runs an app in two phases: a borderless splash screen stays up while EnsureApplication prepares
 * what the app needs, then the main window runs a message loop until the user closes it. Both
 * windows are centred on the screen of the given ViewContext. Derived classes supply the images,
 * texts, device and files shown, and may extend EnsureApplication. Any exception from either phase
 * comes back as the error instead of being thrown.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Vellalor.belsaTro.Controls;
using Vellalor.belsaTro.Controls.Mvc;
using Vellalor.belsaTro.Controls.Mvc.App.Controllers;
using Vellalor.belsaTro.Utilities;

namespace Vellalor.belsaTro.Modules.App
{
    /// <summary>
    /// An app that shows its splash screen while it ensures what it needs, then its main window until
    /// the user closes it.
    /// </summary>
    public abstract class ModulesAppControllerBase : Disposable, IApp
    {
        public abstract Icon AppIcon { get; }
        public abstract string AppWebLinkText { get; }
        public abstract Uri AppWebLinkUri { get; }
        public abstract object CurrentDevice { get; }
        public abstract Image CustomerLogo { get; }
        public abstract string CustomerLogoFile { get; }
        public abstract string HelpFile { get; }
        public abstract Image Logo { get; }
        protected abstract Image SplashScreenImage { get; }

        public bool TryInvoke<T>(ViewContext context, object[] args, out Exception error, out T result)
        {
            error = null;
            result = default(T);
            try
            {
                // The splash has no border or taskbar button; it exists only while
                // EnsureApplication runs and is disposed before the main window appears.
                using (var splash = new Form { FormBorderStyle = FormBorderStyle.None, ShowInTaskbar = false, BackgroundImage = SplashScreenImage })
                {
                    // Sizing the splash to its image before PlaceOn lets the centring use its
                    // final size.
                    splash.ClientSize = splash.BackgroundImage.Size;
                    PlaceOn(splash, context);
                    splash.Show();
                    // Processing pending messages lets the splash paint before EnsureApplication
                    // blocks this thread.
                    Application.DoEvents();
                    EnsureApplication();
                }

                using (var window = CreateMainWindow())
                {
                    PlaceOn(window, context);
                    // Application.Run returns only after the user closes the window; result keeps
                    // default(T) on success.
                    Application.Run(window);
                }
                return true;
            }
            catch (Exception e)
            {
                error = e;
                return false;
            }
        }

        /// <summary>
        /// Ensures what the app needs before its main window shows; the base creates the app's folders.
        /// </summary>
        protected virtual void EnsureApplication()
        {
            // CreateDirectory leaves existing folders as they are, so this is fine on every start;
            // an override that skips the base call gets no folders.
            foreach (var folder in new[] { AppConfig.DataPath, AppConfig.LogPath, AppConfig.BackupPath, AppConfig.FallbackBackupPath })
                Directory.CreateDirectory(folder);
        }

        private Form CreateMainWindow()
        {
            var window = new Form { Text = Application.ProductName, Icon = AppIcon, BackColor = Color.White, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
            // A top-down panel that never wraps stacks the two logos, the device text, the link
            // and the Help button in one column.
            var panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoSize = true, Padding = new Padding(16) };
            var link = LabelProvider.Default.CreateLabel<LinkLabel>(AppWebLinkText);
            link.LinkClicked += (sender, e) => Process.Start(AppWebLinkUri.AbsoluteUri);
            var help = ComponentProvider.Default.CreateButton("Help");
            help.Click += (sender, e) => Process.Start(HelpFile);
            panel.Controls.AddRange(new Control[]
            {
                new PictureBox { Image = Logo, SizeMode = PictureBoxSizeMode.AutoSize },
                new PictureBox { Image = CustomerLogo, SizeMode = PictureBoxSizeMode.AutoSize },
                LabelProvider.Default.CreateLabel<Label>(CurrentDevice.ToString()),
                link,
                help
            });
            window.Controls.Add(panel);
            return window;
        }

        private static void PlaceOn(Form form, ViewContext context)
        {
            var area = context.Screen.WorkingArea;
            form.StartPosition = FormStartPosition.Manual;
            // Centres the form within the working area, clamped to its top-left corner: a 480-wide
            // form in a 1920-wide area at X 0 lands at X 720, and a 2000-wide one at X 0.
            form.Location = new Point(area.X + Math.Max(0, (area.Width - form.Width) / 2), area.Y + Math.Max(0, (area.Height - form.Height) / 2));
        }
    }
}
