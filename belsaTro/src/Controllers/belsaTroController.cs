/*
 * Supplies the app-specific resources (icon, logos, help file, web link) and the startup and
 * shutdown steps for the modules host. EnsureApplication first runs the base setup, then syncs
 * system time and configuration with anonymous credentials and obtains the current device. It then
 * downloads the customer logo and help files, ensures the module session, and schedules file sync
 * to start about a minute later. The device stored at startup supplies the credentials for that
 * delayed sync, and disposal releases both the sync and the device.
 */
using Vellalor.belsaTro.Data;
using Vellalor.belsaTro.Modules.App;
using Vellalor.belsaTro.Modules.ModuleSessions.Controllers;
using Vellalor.belsaTro.Utilities;
using Vellalor.belsaTro.Utilities.Providers;
using Vellalor.belsaTro.Utilities.Threading;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Native;
using System.Threading;
using System.Windows.Forms;

namespace Vellalor.belsaTro.Controllers
{
    public class belsaTroController : ModulesAppControllerBase
    {
        private IDevice _CurrentDevice;
        private FileSync _FileSync;
        public override Icon AppIcon { get { return Properties.Resources.dT; } }
        public override string AppWebLinkText { get { return AppConfig.IsTablet ? Properties.Resources.AppWebLinkTextShort : Properties.Resources.AppWebLinkText; } }
        public override Uri AppWebLinkUri { get { return new Uri(Properties.Resources.AppWebLinkUri, UriKind.Absolute); } }
        public override object CurrentDevice { get { return _CurrentDevice; } }
        /// <summary>
        /// Each read loads a new Bitmap from CustomerLogoFile, which the caller is left to dispose.
        /// </summary>
        public override Image CustomerLogo { get { return new Bitmap(CustomerLogoFile); } }
        /// <summary>
        /// Uses the badge override when it is non-empty, otherwise the customer name, so an
        /// override of "X" gives DataPath\X.png.
        /// </summary>
        public override string CustomerLogoFile { get { var rootName = (!string.IsNullOrEmpty(global::Configuration.Current.Customer.BadgeOverride) ? global::Configuration.Current.Customer.BadgeOverride : AppConfig.CustomerName) + ".png"; return Path.Combine(AppConfig.DataPath, rootName); } }
        public override string HelpFile { get { return Path.Combine(AppConfig.DataPath, Properties.Resources.AppHelpFileName); } }
        public override Image Logo { get { return Properties.Resources.belsaTroLogo; } }
        protected override Image SplashScreenImage { get { return Properties.Resources.splash; } }

        /// <summary>
        /// Runs once from the timer scheduled in EnsureApplication and relies on the _CurrentDevice
        /// set there; any failure goes to ExceptionHandler instead of escaping the timer callback.
        /// </summary>
        private void DelayedProcessing()
        {
            try
            {
                _FileSync = new FileSync();
                var credentials = new ApplicationCredentialsProvider().GetItem(default(int?), _CurrentDevice);
                _FileSync.Start((IApplicationDeviceCredentials)credentials);
            }
            catch (Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        protected override void EnsureApplication()
        {
            base.EnsureApplication();
            ApplicationUpdater.EnsureSystemTime(ApplicationCredentialsProvider.Anonymous);
            ApplicationUpdater.VerifySystemTime();
            ApplicationUpdater.EnsureConfiguration(ApplicationCredentialsProvider.Anonymous);
            _CurrentDevice = ApplicationUpdater.EnsureDevice(ApplicationCredentialsProvider.Anonymous);
            if (AppConfig.IsTablet) SetSystemScollbarSize();
            var credentials = new ApplicationCredentialsProvider().GetItem(default(int?), _CurrentDevice);
            // Each local file maps to a URI under Customers/ on BaseUri with the same file name,
            // so a help file named h.chm is fetched from Customers/h.chm.
            var downloads = new Dictionary<FileInfo, Uri>
            {
                    { new FileInfo(CustomerLogoFile), new Uri(AppConfig.BaseUri, string.Format("Customers/{0}", Path.GetFileName(CustomerLogoFile))) },
                    { new FileInfo(HelpFile), new Uri(AppConfig.BaseUri, string.Format("Customers/{0}", Path.GetFileName(HelpFile))) }
            };
            ApplicationUpdater.EnsureFiles(downloads);
            using (IModulesSession controller = new ModulesSession(this, null, null))
            {
                Exception exception;
                // EndEnsure is called straight after BeginEnsure, so this blocks until the session
                // is ensured; a reported exception is rethrown and aborts startup before file sync
                // is scheduled.
                var result = controller.BeginEnsure(credentials, null, null);
                controller.EndEnsure(result, out exception);
                if (exception != null) throw exception;
            }
            SafeTimer.InvokeSingle(DelayedProcessing, TimeSpan.FromSeconds(60));
        }

        protected override void Dispose(bool disposing)
        {
            Log.Add("Closing belsaTro");
            if (disposing)
            {
                // Exchange takes the field and clears it in one step, so the sync is disposed at
                // most once; a null value makes the using a no-op.
                using (Interlocked.Exchange(ref _FileSync, null)) { }
                _CurrentDevice = null;                
            }
            base.Dispose(disposing);
        }
        
        private static void SetSystemScollbarSize()
        {
            var width = SystemMetrics.VerticalScrollBarWidth;
            var value = SystemMetrics.NonClientMetrics.iScrollWidth;
            // Resizes only when the current width is non-zero and still equals iScrollWidth, so a
            // width that differs from that metric is left unchanged.
            if (width != 0 && width == value)
            {
                SystemMetrics.VerticalScrollBarWidth = 40;
                SystemMetrics.HorizontalScrollBarHeight = 17;
            }
        }
        
    }
}
