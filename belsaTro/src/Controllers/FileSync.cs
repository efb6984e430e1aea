namespace Vellalor.belsaTro.Controllers
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Native;
    using System.Threading;
    using Vellalor.belsaTro.Controllers;
    using Vellalor.belsaTro.Data;
    using Vellalor.belsaTro.Data.DataAccess;
    using Vellalor.belsaTro.Data.DataObjects;
    using Vellalor.belsaTro.Utilities;
    using Vellalor.belsaTro.Utilities.Annotations;
    using Vellalor.belsaTro.Utilities.Events;
    using Vellalor.belsaTro.Utilities.Net;
    using Vellalor.belsaTro.Utilities.Threading;
    using Vellalor.belsaTro.Utilities.Versioning;

    /// <summary>
    /// Provides background synchronization of files.
    /// </summary>
    public class FileSync : Disposable
    {
        /// <summary>
        /// Used to access the web services.
        /// </summary>
        private IApplicationDeviceCredentials _Credentials;
        /// <summary>
        /// 1 if a push is being checked, else 0.
        /// </summary>
        private int _IsPushing;

        /// <summary>
        /// Gets the timer responsible for monitoring lazy file transfers.
        /// </summary>
        private SafeTimer _LazyFilePushTimer;

        /// <summary>
        /// 1 if waiting on network connect, else 0.
        /// </summary>
        private int _WaitingOnConnectionState;

        /// <summary>
        /// Gets or sets the duration between file push attempts if pushing a file without any errors.
        /// </summary>
        /// <value>
        /// The duration between file push attempts if pushing a file without any errors.
        /// </value>
        /// <seealso cref="NormalDelay"/>
        private TimeSpan _InitialDelay;

        /// <summary>
        /// Gets or sets the maximum size of the sync.
        /// </summary>
        /// <value>
        /// The maximum size of the sync.
        /// </value>
        /// <seealso cref="OnLazyFilePush"/>
        private int _MaxSyncSize;

        /// <summary>
        /// Gets or sets the minimum file age threshold.
        /// </summary>
        /// <value>
        /// The minimum file age threshold.
        /// </value>
        /// <seealso cref="SyncedFileCandidates"/>
        private TimeSpan _MinimumFileAgeThreshold;

        /// <summary>
        /// Gets or sets the duration between file push attempts if pushing a file.
        /// </summary>
        /// <value>
        /// The duration between file push attempts if pushing a file.
        /// </value>
        /// <seealso cref="InitialDelay"/>
        private TimeSpan _NormalDelay;
        /// <summary>
        /// Gets or sets the duration between file push attempts if pushing a file without any errors.
        /// </summary>
        /// <value>
        /// The duration between file push attempts if pushing a file without any errors.
        /// </value>
        /// <seealso cref="NormalDelay"/>
        private TimeSpan InitialDelay
        {
            get => _InitialDelay;
            set => _InitialDelay = value;
        }
        /// <summary>
        /// Gets or sets the maximum size of the sync.
        /// </summary>
        /// <value>
        /// The maximum size of the sync.
        /// </value>
        /// <seealso cref="OnLazyFilePush"/>
        public int MaxSyncSize
        {
            get => _MaxSyncSize;
            set => _MaxSyncSize = value;
        }
        /// <summary>
        /// Gets or sets the minimum file age threshold.
        /// </summary>
        /// <value>
        /// The minimum file age threshold.
        /// </value>
        /// <seealso cref="SyncedFileCandidates"/>
        public TimeSpan MinimumFileAgeThreshold
        {
            get => _MinimumFileAgeThreshold;
            set => _MinimumFileAgeThreshold = value;
        }
        /// <summary>
        /// Gets or sets the duration between file push attempts if pushing a file.
        /// </summary>
        /// <value>
        /// The duration between file push attempts if pushing a file.
        /// </value>
        /// <seealso cref="InitialDelay"/>
        public TimeSpan NormalDelay
        {
            get => _NormalDelay;
            set => _NormalDelay = value;
        }
        /// <summary>
        /// Gets the synced file candidates.
        /// </summary>
        /// <value>
        /// The synced file candidates.
        /// </value>
        private IEnumerable<SyncedFile> SyncedFileCandidates
        {
            // Lazily walks every location and its subfolders. A location whose folder is missing
            // is skipped.
            get
            {
                foreach (SyncFileLocation location in SyncFileLocations)
                {
                    var dir = new DirectoryInfo(location.Path);
                    if (dir.Exists)
                    {
                        foreach (string fileSpec in location.FileSpec)
                        {
                            foreach (FileInfo fileInfo in Win32.FindFileInfos(Path.Combine(dir.FullName, fileSpec), SearchOption.AllDirectories))
                            {
                                //File must be older than the minimum file age threshold.
                                if ((fileInfo.LastWriteTime.ToUniversalTime()).Add(MinimumFileAgeThreshold) < DateTime.UtcNow)
                                    yield return new SyncedFile(fileInfo, location.TargetPath);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the synchronize file locations.
        /// </summary>
        /// <value>
        /// The synchronize file locations.
        /// </value>
        private IEnumerable<SyncFileLocation> SyncFileLocations
        {
            get
            {
                yield return new SyncFileLocation
                             {
                                 Path = AppConfig.LogPath,
                                 TargetPath = "Logs",
                                 FileSpec = new[] {"Log*.txt", "Log*.exception.txt", "*.send"}
                             };
                // No TargetPath is set for bad-scan files.
                yield return new SyncFileLocation
                             {
                                 Path = AppConfig.DataPath,
                                 FileSpec = new[] {"BadScan*.dat"}
                             };
                yield return new SyncFileLocation
                             {
                                 Path = AppConfig.BackupPath,
                                 TargetPath = "Backups",
                                 FileSpec = new[] {"*.zip"}
                             };
                // The fallback folder is scanned only when it differs, so that the same zip files
                // are not offered twice.
                if (AppConfig.FallbackBackupPath != AppConfig.BackupPath)
                {
                    yield return new SyncFileLocation
                                 {
                                     Path = AppConfig.FallbackBackupPath,
                                     TargetPath = "Backups",
                                     FileSpec = new[] {"*.zip"}
                                 };
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FileSync"/> class.
        /// </summary>
        public FileSync()
        {
            MinimumFileAgeThreshold = TimeSpan.FromHours(24);
            NormalDelay = TimeSpan.FromHours(12);
            InitialDelay = TimeSpan.FromSeconds(10);
            // 2.0 * 1024 * 1024 = 2,097,152 bytes per upload batch before a new batch is started.
            MaxSyncSize = (int) (2.0F*1024.0F*1024.0F);
            // Used as a one-shot timer. Every path that should keep syncing restarts it with
            // StartSingle.
            _LazyFilePushTimer = new SafeTimer(OnLazyFilePushTimerAlert);
        }

        /// <summary>
        /// Called when the lazy file push wait time has expired.
        /// </summary>
        private void OnLazyFilePush()
        {
            // Guards against overlapping pushes. If a push is already running, this call does
            // nothing and does not reschedule.
            if (Interlocked.CompareExchange(ref _IsPushing, 1, 0) == 0)
            {
                // Stays null when disconnected or on a version error, so the timer is not
                // restarted. Disconnection resumes through the connection-state event instead.
                TimeSpan? delay = null;
                try
                {
                    if (NetworkMonitor.Default.IsConnected())
                        delay = TrySyncFiles() ? NormalDelay : InitialDelay;
                    else
                    {
                        OnLazyFilePushDisconnected();
                    }
                }
                catch (Exception x)
                {
                    if (ExceptionHandler.IsConnectionError(x))
                    {
                        OnLazyFilePushDisconnected();
                    }
                    else
                    {
                        // Version exceptions are swallowed and leave delay null, which stops
                        // further pushes.
                        if (!VersionException.IsVersionException(x))
                        {
                            ExceptionHandler.Handle(x);
                            delay = InitialDelay;
                        }
                    }
                }
                finally
                {
                    // Cleared before rescheduling, so that a timer firing right away can take the
                    // guard.
                    Interlocked.Exchange(ref _IsPushing, 0);
                }

                if (delay != null)
                    _LazyFilePushTimer.StartSingle(delay.Value);
            }
        }

        /// <summary>
        /// Called during a lazy file push while disconnected from the network.
        /// </summary>
        private void OnLazyFilePushDisconnected()
        {
            //If we aren't already waiting on a connection.
            if (Interlocked.CompareExchange(ref _WaitingOnConnectionState, 1, 0) == 0)
                NetworkMonitor.Default.ConnectionStateChanged += OnNetworkConnectionStateChanged;
        }

        /// <summary>
        /// Called when the <see cref="_LazyFilePushTimer" />'s interval has expired.
        /// </summary>
        private void OnLazyFilePushTimerAlert(object state)
        {
            // Stopped first, so the push is not reentered by the timer while it runs.
            _LazyFilePushTimer.Stop();
            OnLazyFilePush();
        }

        /// <summary>
        /// Handles when the network connection state has changed.
        /// </summary>
        private void OnNetworkConnectionStateChanged(object sender, ValueChangedEventArgs<NetworkConnectionStates> e)
        {
            //If we were waiting for a network connection.
            if (Interlocked.CompareExchange(ref _WaitingOnConnectionState, 0, 1) == 1)
            {
                //Remove the wait on a connection.
                NetworkMonitor.Default.ConnectionStateChanged -= OnNetworkConnectionStateChanged;
                // Resumes after a short wait rather than pushing at once on the event's thread.
                _LazyFilePushTimer.StartSingle(InitialDelay);
            }
        }

        /// <summary>
        /// Starts the background file synchronization.
        /// </summary>
        /// <param name="credentials">The credentials.</param>
        /// <exception cref="System.ArgumentNullException">Thrown when one of the arguments provided to a method is not valid.</exception>
        public void Start([NotNull] IApplicationDeviceCredentials credentials)
        {
            // Credentials are required for every upload, so syncing cannot start without them.
            if (credentials is null)
                throw new ArgumentNullException(nameof(credentials));

            _Credentials = credentials;
            // The first push runs after InitialDelay, not synchronously inside Start.
            _LazyFilePushTimer.StartSingle(InitialDelay);
        }

        /// <summary>
        /// Tries to delete the file.
        /// </summary>
        /// <param name="syncedFile">The synced file.</param>
        /// <returns><see langword="true" /> if the file was deleted, else <see langword="false" /></returns>
        private bool TryDelete(SyncedFile syncedFile)
        {
            bool deleted;
            FileInfo fileInfo = null;
            try
            {
                fileInfo = new FileInfo(Path.Combine(syncedFile.Path, syncedFile.Name));
                fileInfo.Delete();
                // Returns true after a successful delete and false after a handled error. Callers
                // ignore the result.
                Log.Add(syncedFile.Name + " cleaned by FileSync.", LogMessageType.Information);
                deleted = true;
            }
            catch (Exception x)
            {
                // If the FileInfo could not be built, the message falls back to the bare name.
                string filePath = fileInfo != null ? fileInfo.FullName : syncedFile.Name;
                ExceptionHandler.Handle(new IOException(string.Format("Unable to remove file '{0}'.", filePath), x));
                deleted = false;
            }

            return deleted;
        }

        /// <summary>
        /// Tries to synchronize the files with the server.
        /// </summary>
        /// <returns><see langword="true" /> if successfully uploaded the files, else <see langword="false" /></returns>
        private bool TrySyncFiles()
        {
            bool success = false;
            if (NetworkMonitor.Default.IsConnected())
            {
                try
                {
                    // Starts out true, so that an empty candidate list counts as a successful
                    // sync.
                    success = true;
                    var files = new SyncedFileCollection();
                    int size = 0;
                    // Files are batched by cumulative size. A batch is sent as soon as it exceeds
                    // MaxSyncSize, so a batch always holds at least one file and may go over the
                    // limit by its last file. Example: files of 1.5 MB and 1 MB are sent together
                    // as 2.5 MB.
                    foreach (SyncedFile syncedFile in SyncedFileCandidates)
                    {
                        files.Add(syncedFile);
                        size += syncedFile.Size;
                        if (size > MaxSyncSize)
                        {
                            // The first failed batch stops the walk, and the remaining candidates
                            // wait for the next attempt.
                            if (!(success = TrySyncFiles(files)))
                                break;
                            files = new SyncedFileCollection();
                            size = 0;
                        }
                    }

                    // The final batch, under the size limit, is sent here. When there are no
                    // candidates at all, the result counts as success.
                    if (success && files.Count > 0)
                    {
                        success = TrySyncFiles(files);
                    }
                }
                catch (Exception x)
                {
                    ExceptionHandler.Handle(x);
                    success = false;
                }
            }

            return success;
        }

        /// <summary>
        /// Tries to synchronize the files with the server.
        /// </summary>
        /// <param name="files">The files.</param>
        /// <returns><see langword="true" /> if successfully uploaded the files, else <see langword="false" /></returns>
        private bool TrySyncFiles(SyncedFileCollection files)
        {
            bool success = false;
            if (NetworkMonitor.Default.IsConnected())
            {
                try
                {
                    int uploaded = 0;
                    // The returned files are matched against the batch. A match is removed from
                    // the batch and deleted locally. Any other returned file only adds to the
                    // uploaded count.
                    foreach (SyncedFile removed in Utilities.SyncFiles(_Credentials, files))
                    {
                        if (files.TryGetFirst(x => x.Equals(removed), out SyncedFile file))
                        {
                            files.Remove(file);
                            TryDelete(file);
                        }
                        else
                            ++uploaded;
                    }

                    //If all files were uploaded, then the remaining files need cleaned.
                    if (uploaded > 0 && uploaded == files.Count)
                    {
                        foreach (SyncedFile file in files)
                        {
                            TryDelete(file);
                        }
                    }

                    // Success only means the call completed, whatever the deletions did.
                    // Exceptions are handled here and turn into false.
                    success = true;
                }
                catch (Exception x)
                {
                    ExceptionHandler.Handle(x);
                }
            }

            return success;
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // A sync that still waits on a connection stops listening, so that the shared monitor
            // neither keeps it alive nor restarts its disposed timer on reconnect.
            if (Interlocked.CompareExchange(ref _WaitingOnConnectionState, 0, 1) == 1)
                NetworkMonitor.Default.ConnectionStateChanged -= OnNetworkConnectionStateChanged;

            // Takes the timer out atomically and disposes it, so a second Dispose sees null. The
            // using block does nothing when the value is null.
            using (Interlocked.Exchange(ref _LazyFilePushTimer, null))
            {
            }

            base.Dispose(disposing);
        }

        private class SyncFileLocation
        {
            /// <summary>
            /// Wildcard patterns, each searched recursively under Path.
            /// </summary>
            public IEnumerable<string> FileSpec { get; set; }
            public string Path { get; set; }
            public string TargetPath { get; set; }
        }
    }
}
