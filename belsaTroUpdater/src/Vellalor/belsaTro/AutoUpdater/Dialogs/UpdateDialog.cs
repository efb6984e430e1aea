/*
 * Shows an update prompt backed by a tray icon. Activation, a tray click or a timer rechecks which
 * configured processes are still running, switches the panel to match, and moves the form to the
 * bottom-right of the primary screen. Update Now closes with DialogResult.OK only when that list
 * is empty after a fresh check. Postpone hides the form and starts a one-shot PostponeTimer whose
 * tick shows it again. Losing focus without an answer starts NotificationTimer unless a postpone
 * is pending, and activation stops it, so a pending postpone is not cut short by the 10-second
 * reshow.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Vellalor.belsaTro.AutoUpdater.Controls;
using Vellalor.belsaTro.AutoUpdater.OnScreenKeyboard;
using Vellalor.belsaTro.AutoUpdater.Settings;
using Vellalor.belsaTro.AutoUpdater.Utils;

namespace Vellalor.belsaTro.AutoUpdater.Dialogs
{
    internal class UpdateDialog : Form
    {
        #region Fields

        /// <summary>
        /// Each entry pairs a delay with its label; the combo box shows Value and
        /// GetPostponeDuration casts SelectedItem back to this pair type, so entries must stay
        /// KeyValuePair&lt;TimeSpan, string&gt;.
        /// </summary>
        private readonly KeyValuePair<TimeSpan, string>[] _Durations = new KeyValuePair<TimeSpan, string>[]
        {
            new KeyValuePair<TimeSpan, string>(TimeSpan.FromMinutes(10), "10 minutes"), 
            new KeyValuePair<TimeSpan, string>(TimeSpan.FromHours(1), "1 hour"), 
            new KeyValuePair<TimeSpan, string>(TimeSpan.FromHours(6), "6 hours"), 
            new KeyValuePair<TimeSpan, string>(TimeSpan.FromHours(12), "12 hours") 
        };
        /// <summary>
        /// Once the dialog loses focus without an answer, it comes back after this delay, 10 s,
        /// which is 10000 ms on NotificationTimer.
        /// </summary>
        private static readonly TimeSpan _DeactivateDuration = TimeSpan.FromSeconds(10);
        /// <summary>
        /// Supplies the process names to check through CheckProcessNames; the public constructor
        /// rejects null, so reads here need no null check.
        /// </summary>
        private readonly UpdateConfiguration _UpdateConfiguration;
        /// <summary>
        /// Used only to build the tray icon text in OnLoad: "belsaTro" gives "belsaTro Updates".
        /// </summary>
        private string _ApplicationName;
        /// <summary>
        /// The tray icon. Its click, double click and context menu item all go to
        /// UpdateNotifiationDialogClick, which is the way back to the form after Hide because the
        /// form is not shown in the taskbar.
        /// </summary>
        private NotifyIcon UpdateNotificationDialog;
        private ButtonEx UpdateNowButton;
        private ComboBox PostponeDurationComoBox;
        private System.Windows.Forms.Label lblRemindMe;
        /// <summary>
        /// One-shot postpone delay. OnPostpone sets its Interval, and while it is enabled
        /// OnDeactivate leaves NotificationTimer off.
        /// </summary>
        private System.Windows.Forms.Timer PostponeTimer;
        private ButtonEx btnPostpone;
        private Panel pnlParentContainer;
        private Panel NoFilesInUseContainer;
        private Label UpdatesFoundLabel;
        private Label label2;
        private PictureBox pictureBox1;
        private ContextMenu UpdateNotificationContextMenu;
        private MenuItem OpenDialogMenuItem;
        private Panel FilesInUseContainer;
        private ListView ProcessNamesListView;
        private ButtonEx btnRefresh;
        private Label FilesInUseText;
        /// <summary>
        /// Shows the form again after it loses focus. The constructor sets its Interval, and
        /// OnActivated turns it off.
        /// </summary>
        private System.Windows.Forms.Timer NotificationTimer;
        
        [DllImport("user32.dll")]
        public static extern bool GetWindowRect(IntPtr hwnd, ref RECT rectangle);

        #endregion

        #region Constructors

        /// <summary>
        /// Runs the designer setup, which makes the tray icon visible, and then
        /// ShowIconAndNotification. The public constructor chains here, so both happen before its
        /// argument checks.
        /// </summary>
        UpdateDialog()
        {
            InitializeComponent();

            ShowIconAndNotificationDialog showIconAndNotificationDialog = new ShowIconAndNotificationDialog();
            showIconAndNotificationDialog.ShowIconAndNotification();
        }

        public UpdateDialog(string applicationName, UpdateConfiguration updateConfiguration)
            : this()
        {
            if (applicationName == null) throw new ArgumentNullException("applicationName");
            if (updateConfiguration == null) throw new ArgumentNullException("updateConfiguration");

            _ApplicationName = applicationName;
            _UpdateConfiguration = updateConfiguration;
            // Set after InitializeComponent so the designer does not overwrite the interval.
            NotificationTimer.Interval = (int)_DeactivateDuration.TotalMilliseconds;

            // The list must be filled before the form is activated, because RefreshDialog sets
            // SelectedIndex to 0, which throws ArgumentOutOfRangeException on an empty ComboBox.
            AddPostponeDurationsToComboBox();
        }

        #endregion

        #region Properties

        /// <summary>
        /// The configured names compared against running processes. An empty sequence leaves the
        /// list view empty, so Update Now closes at once.
        /// </summary>
        private IEnumerable<string> CheckProcessNames
        {
            get
            {
                return _UpdateConfiguration.AutoCloseApplication.ProcessNames;
            }
        }

        #endregion

        #region Methods

        #region Overridden Methods

        /// <summary>
        /// The timers and the tray icon were created with components, so disposing that container
        /// disposes them too, which takes the icon out of the tray.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// On form load set notification title.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            if (!DesignMode)
                UpdateNotificationDialog.Text = String.Format("{0} Updates", _ApplicationName);

            Log.Add("OnLoad.", LogMessageType.Debug);
            
            base.OnLoad(e);
        }


        protected override void OnActivated(EventArgs e)
        {
            Log.Add("AutoUpdater Notification form is activated.", LogMessageType.Debug);
            // An active dialog must not be reshown by a pending deactivate timer.
            NotificationTimer.Enabled = false;
            // Each activation resets the postpone choice to the first entry, rechecks processes
            // and moves the form into place.
            RefreshDialog();
            // Call base onactivated 
            base.OnActivated(e);
        }

        /// <summary>
        /// Overrideing OnDeactivate method of AutoUpdater notification
        /// </summary>
        /// <param name="e">EventArgs</param>
        protected override void OnDeactivate(EventArgs e)
        {
            Log.Add("AutoUpdater Notification form is deactivated.", LogMessageType.Debug);
            // Check if dialog result is None and Postpone timer is not enabled
            if ((DialogResult == DialogResult.None) && (PostponeTimer.Enabled == false))
            {
                // Enable notification timer
                NotificationTimer.Enabled = true;
            }
            base.OnDeactivate(e);
        }

        #endregion


        private void AddPostponeDurationsToComboBox()
        {
            // Items keep the order of _Durations, so index 0, the one RefreshDialog selects, is 10
            // minutes.
            foreach (var duration in _Durations)
            {
                PostponeDurationComoBox.Items.Add(duration);
            }
        }

        private void OnNotificationTimerTick(object sender, EventArgs e)
        {
            Log.Add("NotificationTimerTick time elapsed.", LogMessageType.Debug);
            // The timer is turned off before the form is shown again, so the reshow happens once
            // per deactivation instead of every 10 seconds.
            NotificationTimer.Enabled = false;
            // Activate dialog and bring it to front
            Activate();
            ShowAndBringToFront();
            // Position the dialog
            PositionDialog();
        }

        /// <summary>
        /// On Postpone perform few validations and set postpone timer.
        /// </summary>
        private void OnPostpone(object sender, EventArgs e)
        {
            // SelectedIndex is set to 0 on every refresh and the list is DropDownList, so -1 means
            // the list was never filled.
            if (PostponeDurationComoBox.SelectedIndex == -1)
            {
                Log.Add("EXCEPTION : Postpone duration not selected.", LogMessageType.Debug);
                throw new InvalidOperationException("Postpone duration not selected.");
            }

            // For example, the second entry yields TimeSpan.FromHours(1), which is logged and used
            // as 3600000 ms.
            var duration = GetPostponeDuration(PostponeDurationComoBox.SelectedItem);
            Log.Add(string.Format("Postpone button was clicked. Duration selected in milliseconds: {0}", (int)duration.TotalMilliseconds), LogMessageType.Debug);

            // The cast to int limits the interval to about 24.8 days; the largest entry, 12 h, is
            // 43200000 ms.
            PostponeTimer.Interval = (int)duration.TotalMilliseconds;
            PostponeTimer.Enabled = true;
            // Hiding rather than closing keeps DialogResult at None so the tray icon and timers
            // stay live.
            Hide();
        }


        private void OnPostponeTimerTick(object sender, EventArgs e)
        {
            Log.Add("PostponeTimerTick time elapsed.", LogMessageType.Debug);
            // The timer is stopped first so it fires once per postpone; otherwise it would repeat
            // every interval.
            PostponeTimer.Enabled = false;
            // Refresh dialog content, processes lists, position and foreground
            RefreshDialog();
            // RefreshDialog has already rechecked processes; ShowAndBringToFront checks them once
            // more after showing.
            ShowAndBringToFront();
        }

        private void OnRefreshRunningProcessesClick(object sender, EventArgs e)
        {
            Log.Add("Refresh button was clicked.", LogMessageType.Debug);
            RefreshRunningProcesses();
        }

        /// <summary>
        /// On Update now button.
        /// </summary>
        private void OnUpdateNow(object sender, EventArgs e)
        {
            Log.Add("Update button was clicked.", LogMessageType.Debug);
            // Processes are rechecked when the button is clicked, so a program closed since the
            // last refresh no longer blocks the update.
            RefreshRunningProcesses();
            if (ProcessNamesListView.Items.Count == 0)
            {
                // DialogResult is set before Close, so it reads OK afterwards. OnDeactivate, which
                // checks for None, then does not start the reshow timer while the form closes.
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                // The form stays open with DialogResult None, so the user can close the listed
                // programs and click again.
                MessageBox.Show("Please finish and sync incomplete tickets if possible, and close belsaTro to continue updating.", "Update Available",
               MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// One handler serves the menu item's Click and the icon's MouseClick and MouseDoubleClick.
        /// Its EventArgs parameter also accepts MouseEventArgs, so it binds to MouseEventHandler
        /// too.
        /// </summary>
        private void UpdateNotifiationDialogClick(object sender, EventArgs e)
        {
            Log.Add("UpdateNotifiationDialogClick.", LogMessageType.Debug);
            RefreshDialog();
            ShowAndBringToFront();
        }

        private void PositionDialog()
        {
            // The MobileToMobile texts are applied on every positioning, because this runs from
            // each timer and tray path before the dialog is shown.
            if (Common.ApplicationName.Equals("MobileToMobile"))
            {
                label2.Text = "Found updates for Mobile To Mobile";
                UpdatesFoundLabel.Text = "A critical update is available for Mobile To Mobile.";
                OpenDialogMenuItem.Text = "Open Mobile To Mobile Updates Notification";
            }
          
            Rectangle boundsRect;
            // On a tablet with the on-screen keyboard visible and its bounds available, the form
            // is placed against the keyboard. If any of these conditions fails, the bottom of the
            // working area is used.
            if (AppConfig.IsTablet == true && OnScreenKeyboard.OnScreenKeyboard.Visible == true && OnScreenKeyboard.OnScreenKeyboard.TryGetBounds(out boundsRect) == true)
            {
                Rectangle workingArea = Screen.PrimaryScreen.WorkingArea;
                // Anchored to the right edge of the primary working area with a 5 px margin; for a
                // 442 px client width on a 1280 px area, x is 833.
                int xCordinate = workingArea.Width - ClientSize.Width - 5; // 5 for right margin

                // On tablets the dialog sits just above the on-screen keyboard; if it would start
                // above the screen top, it falls back to the bottom of the working area.
                int yCordinate = boundsRect.Top - ClientSize.Height;
                // For a 255 px client height, a keyboard top of 600 gives y = 345. A top of 100
                // gives -155, so y becomes the working-area height minus 255, which is 785 on a
                // 1040 px area.
                if (yCordinate < 0)
                    yCordinate = workingArea.Height - ClientSize.Height;
                Location = new Point(xCordinate, yCordinate);
                Log.Add(string.Format("Location is : {0}", Location), LogMessageType.Debug);
            }
            else
            {
                Rectangle workingArea = Screen.PrimaryScreen.WorkingArea;
                // Bottom-right of the primary working area: for a 1280x1040 area and the 442x255
                // client size, this is (833, 785).
                Location = new Point(workingArea.Width - ClientSize.Width - 5, workingArea.Height - ClientSize.Height);
                Log.Add(string.Format("Location is : {0}", Location), LogMessageType.Debug);
            }


      
        }

        /// <summary>
        /// Shared by activation, the postpone tick and tray clicks, so each of them shows current
        /// processes and position.
        /// </summary>
        private void RefreshDialog()
        {
            // Resetting to the first entry guarantees OnPostpone always has a selection.
            PostponeDurationComoBox.SelectedIndex = 0;
            RefreshRunningProcesses();
            PositionDialog();
        }

        private void RefreshRunningProcesses()
        {
            // For MobileToMobile the list view is neither cleared nor filled, so the plain update
            // text is shown and Update Now depends only on what the list already holds.
            if (Common.ApplicationName.Equals("MobileToMobile"))
            {
                ShowNoFilesInUse(true);
            }
            else
            {
                ProcessNamesListView.Items.Clear();
                // Names are matched case-insensitively, and each configured name is listed at most
                // once even if several instances run.
                var matchingProcesses = CheckProcessNames.Intersect(Win32.RunningProcessNames, StringComparer.OrdinalIgnoreCase);
                foreach (var name in matchingProcesses)
                {
                    ProcessNamesListView.Items.Add(new ListViewItem(name));
                }

                // With nothing to close, the plain update text is shown; otherwise the list of
                // programs to close.
                ShowNoFilesInUse(ProcessNamesListView.Items.Count == 0);
            }

        }

        private void ShowAndBringToFront()
        {
            BringToFront();
            // Minimizing and then restoring forces the window in front of others even when it was
            // hidden.
            WindowState = FormWindowState.Minimized;
            Show();
            WindowState = FormWindowState.Normal;

            // Runs after Show, so the panel matches the processes at the moment the form appears.
            RefreshRunningProcesses();
        }

        private void ShowNoFilesInUse(bool show)
        {
            Log.Add(string.Format("ShowNoFilesInUse : {0}", show), LogMessageType.Debug);
            NoFilesInUseContainer.Visible = show;
            // The two panels fill the same area, so exactly one is visible at a time.
            FilesInUseContainer.Visible = !NoFilesInUseContainer.Visible;
        }

        private static TimeSpan GetPostponeDuration(object selectedItem)
        {
            // Throws InvalidCastException if the item is not a KeyValuePair<TimeSpan, string>.
            return ((KeyValuePair<TimeSpan, string>)selectedItem).Key;
        }

        #endregion

        /// <summary>
        /// Owns the two timers and the tray icon, and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Designer layout and event wiring: the timer ticks go to OnPostponeTimerTick and
        /// OnNotificationTimerTick, and the buttons go to OnUpdateNow, OnPostpone and
        /// OnRefreshRunningProcessesClick. Neither timer gets an Interval here; the constructor and
        /// OnPostpone set them. StartPosition is Manual, so the Location set by PositionDialog is
        /// used. The ComboBox shows each pair's Value, and FilesInUseContainer starts hidden,
        /// sharing the filled parent panel with NoFilesInUseContainer.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateDialog));
            this.PostponeDurationComoBox = new System.Windows.Forms.ComboBox();
            this.lblRemindMe = new System.Windows.Forms.Label();
            this.PostponeTimer = new System.Windows.Forms.Timer(this.components);
            this.pnlParentContainer = new System.Windows.Forms.Panel();
            this.FilesInUseContainer = new System.Windows.Forms.Panel();
            this.ProcessNamesListView = new System.Windows.Forms.ListView();
            this.btnRefresh = new Vellalor.belsaTro.AutoUpdater.Controls.ButtonEx();
            this.FilesInUseText = new System.Windows.Forms.Label();
            this.NoFilesInUseContainer = new System.Windows.Forms.Panel();
            this.UpdatesFoundLabel = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.UpdateNotificationContextMenu = new System.Windows.Forms.ContextMenu();
            this.OpenDialogMenuItem = new System.Windows.Forms.MenuItem();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.NotificationTimer = new System.Windows.Forms.Timer(this.components);
            this.UpdateNotificationDialog = new System.Windows.Forms.NotifyIcon(this.components);
            this.UpdateNowButton = new Vellalor.belsaTro.AutoUpdater.Controls.ButtonEx();
            this.btnPostpone = new Vellalor.belsaTro.AutoUpdater.Controls.ButtonEx();
            this.pnlParentContainer.SuspendLayout();
            this.FilesInUseContainer.SuspendLayout();
            this.NoFilesInUseContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // PostponeDurationComoBox
            // 
            this.PostponeDurationComoBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.PostponeDurationComoBox.BackColor = System.Drawing.SystemColors.Window;
            this.PostponeDurationComoBox.DisplayMember = "Value";
            this.PostponeDurationComoBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.PostponeDurationComoBox.FormattingEnabled = true;
            this.PostponeDurationComoBox.Location = new System.Drawing.Point(296, 185);
            this.PostponeDurationComoBox.Name = "PostponeDurationComoBox";
            this.PostponeDurationComoBox.Size = new System.Drawing.Size(124, 21);
            this.PostponeDurationComoBox.TabIndex = 5;
            this.PostponeDurationComoBox.ValueMember = "Key";
            // 
            // lblRemindMe
            // 
            this.lblRemindMe.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblRemindMe.AutoSize = true;
            this.lblRemindMe.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.lblRemindMe.Location = new System.Drawing.Point(193, 185);
            this.lblRemindMe.Name = "lblRemindMe";
            this.lblRemindMe.Size = new System.Drawing.Size(88, 15);
            this.lblRemindMe.TabIndex = 7;
            this.lblRemindMe.Text = "Remind me in:";
            // 
            // PostponeTimer
            // 
            this.PostponeTimer.Tick += new System.EventHandler(this.OnPostponeTimerTick);
            // 
            // pnlParentContainer
            // 
            this.pnlParentContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlParentContainer.BackColor = System.Drawing.Color.WhiteSmoke;
            this.pnlParentContainer.Controls.Add(this.FilesInUseContainer);
            this.pnlParentContainer.Controls.Add(this.NoFilesInUseContainer);
            this.pnlParentContainer.Location = new System.Drawing.Point(0, 51);
            this.pnlParentContainer.Name = "pnlParentContainer";
            this.pnlParentContainer.Size = new System.Drawing.Size(441, 128);
            this.pnlParentContainer.TabIndex = 10;
            // 
            // FilesInUseContainer
            // 
            this.FilesInUseContainer.BackColor = System.Drawing.Color.Transparent;
            this.FilesInUseContainer.Controls.Add(this.ProcessNamesListView);
            this.FilesInUseContainer.Controls.Add(this.btnRefresh);
            this.FilesInUseContainer.Controls.Add(this.FilesInUseText);
            this.FilesInUseContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FilesInUseContainer.Location = new System.Drawing.Point(0, 0);
            this.FilesInUseContainer.Name = "FilesInUseContainer";
            this.FilesInUseContainer.Size = new System.Drawing.Size(441, 128);
            this.FilesInUseContainer.TabIndex = 2;
            this.FilesInUseContainer.Visible = false;
            // 
            // ProcessNamesListView
            // 
            this.ProcessNamesListView.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ProcessNamesListView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ProcessNamesListView.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.ProcessNamesListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.ProcessNamesListView.Location = new System.Drawing.Point(12, 79);
            this.ProcessNamesListView.Name = "ProcessNamesListView";
            this.ProcessNamesListView.Scrollable = false;
            this.ProcessNamesListView.Size = new System.Drawing.Size(184, 44);
            this.ProcessNamesListView.TabIndex = 9;
            this.ProcessNamesListView.UseCompatibleStateImageBehavior = false;
            this.ProcessNamesListView.View = System.Windows.Forms.View.List;
            // 
            // btnRefresh
            // 
            this.btnRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRefresh.Location = new System.Drawing.Point(234, 79);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(103, 23);
            this.btnRefresh.TabIndex = 7;
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Visible = false;
            this.btnRefresh.Click += new System.EventHandler(this.OnRefreshRunningProcessesClick);
            // 
            // FilesInUseText
            // 
            this.FilesInUseText.AllowDrop = true;
            this.FilesInUseText.BackColor = System.Drawing.Color.Transparent;
            this.FilesInUseText.Dock = System.Windows.Forms.DockStyle.Top;
            this.FilesInUseText.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.FilesInUseText.Location = new System.Drawing.Point(0, 0);
            this.FilesInUseText.Name = "FilesInUseText";
            this.FilesInUseText.Padding = new System.Windows.Forms.Padding(10, 3, 10, 3);
            this.FilesInUseText.Size = new System.Drawing.Size(441, 72);
            this.FilesInUseText.TabIndex = 2;
            this.FilesInUseText.Text = resources.GetString("FilesInUseText.Text");
            // 
            // NoFilesInUseContainer
            // 
            this.NoFilesInUseContainer.BackColor = System.Drawing.Color.Transparent;
            this.NoFilesInUseContainer.Controls.Add(this.UpdatesFoundLabel);
            this.NoFilesInUseContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.NoFilesInUseContainer.Location = new System.Drawing.Point(0, 0);
            this.NoFilesInUseContainer.Name = "NoFilesInUseContainer";
            this.NoFilesInUseContainer.Size = new System.Drawing.Size(441, 128);
            this.NoFilesInUseContainer.TabIndex = 0;
            // 
            // UpdatesFoundLabel
            // 
            this.UpdatesFoundLabel.AllowDrop = true;
            this.UpdatesFoundLabel.BackColor = System.Drawing.Color.Transparent;
            this.UpdatesFoundLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.UpdatesFoundLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.UpdatesFoundLabel.Location = new System.Drawing.Point(0, 0);
            this.UpdatesFoundLabel.Name = "UpdatesFoundLabel";
            this.UpdatesFoundLabel.Padding = new System.Windows.Forms.Padding(10, 3, 10, 3);
            this.UpdatesFoundLabel.Size = new System.Drawing.Size(441, 38);
            this.UpdatesFoundLabel.TabIndex = 0;
            this.UpdatesFoundLabel.Text = "A critical update is available for belsaTro.  All tickets will be synced with t" +
    "he update. ";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(254)))), ((int)(((byte)(254)))));
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            this.label2.Location = new System.Drawing.Point(18, 13);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(198, 15);
            this.label2.TabIndex = 13;
            this.label2.Text = "Found updates for belsaTro";
            // 
            // UpdateNotificationContextMenu
            // 
            this.UpdateNotificationContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.OpenDialogMenuItem});
            // 
            // OpenDialogMenuItem
            // 
            this.OpenDialogMenuItem.Index = 0;
            this.OpenDialogMenuItem.Text = "Open belsaTro Updates Notification";
            this.OpenDialogMenuItem.Click += new System.EventHandler(this.UpdateNotifiationDialogClick);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(1, 1);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(440, 44);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 12;
            this.pictureBox1.TabStop = false;
            // 
            // NotificationTimer
            // 
            this.NotificationTimer.Tick += new System.EventHandler(this.OnNotificationTimerTick);
            // 
            // UpdateNotificationDialog
            // 
            this.UpdateNotificationDialog.ContextMenu = this.UpdateNotificationContextMenu;
            this.UpdateNotificationDialog.Icon = ((System.Drawing.Icon)(resources.GetObject("UpdateNotificationDialog.Icon")));
            this.UpdateNotificationDialog.Text = "Updates";
            this.UpdateNotificationDialog.Visible = true;
            this.UpdateNotificationDialog.MouseClick += new System.Windows.Forms.MouseEventHandler(this.UpdateNotifiationDialogClick);
            this.UpdateNotificationDialog.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.UpdateNotifiationDialogClick);
            // 
            // UpdateNowButton
            // 
            this.UpdateNowButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.UpdateNowButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.UpdateNowButton.Location = new System.Drawing.Point(196, 219);
            this.UpdateNowButton.Name = "UpdateNowButton";
            this.UpdateNowButton.Size = new System.Drawing.Size(103, 24);
            this.UpdateNowButton.TabIndex = 0;
            this.UpdateNowButton.Text = "Update Now";
            this.UpdateNowButton.UseVisualStyleBackColor = true;
            this.UpdateNowButton.Click += new System.EventHandler(this.OnUpdateNow);
            // 
            // btnPostpone
            // 
            this.btnPostpone.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPostpone.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.btnPostpone.Location = new System.Drawing.Point(317, 219);
            this.btnPostpone.Name = "btnPostpone";
            this.btnPostpone.Size = new System.Drawing.Size(103, 24);
            this.btnPostpone.TabIndex = 8;
            this.btnPostpone.Text = "Postpone";
            this.btnPostpone.UseVisualStyleBackColor = true;
            this.btnPostpone.Click += new System.EventHandler(this.OnPostpone);
            // 
            // UpdateDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(442, 255);
            this.ControlBox = false;
            this.Controls.Add(this.UpdateNowButton);
            this.Controls.Add(this.btnPostpone);
            this.Controls.Add(this.lblRemindMe);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.PostponeDurationComoBox);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.pnlParentContainer);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UpdateDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.pnlParentContainer.ResumeLayout(false);
            this.FilesInUseContainer.ResumeLayout(false);
            this.NoFilesInUseContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
