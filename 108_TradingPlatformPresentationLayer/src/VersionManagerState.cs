namespace TradingPlatform.PresentationLayer
{
    /// <summary>
    /// Represent the state of version manager.
    /// </summary>
    public enum VersionManagerState
    {
        /// <summary>
        /// Latest version is installed.
        /// </summary>
        VersionIsUpToDate,
        /// <summary>
        /// Checking for available updates.
        /// </summary>
        CheckingForUpdates,
        /// <summary>
        /// New version is available for update.
        /// </summary>
        NewVersionIsAvailable,
        /// <summary>
        /// New version is downloading.
        /// </summary>
        Downloading,
        /// <summary>
        /// New version is extracting.
        /// </summary>
        Extracting,
        /// <summary>
        /// New version is ready for update.
        /// </summary>
        ReadyForUpdate,
        /// <summary>
        /// Updates are downloading.
        /// </summary>
        DownloadingUpdates,
        /// <summary>
        /// Updates are downloaded.
        /// </summary>
        UpdatesDownloaded,
        /// <summary>
        /// Downloaded updates failed to install.
        /// </summary>
        FailedToInstallUpdates,
        // The names of the same states in the control center's version (122), and its states before any check and after a
        // failed download.
        Unknown,
        DownloadError,
        Available = NewVersionIsAvailable,
        UpdateAvailable = NewVersionIsAvailable,
        Updating = DownloadingUpdates,
        Downloaded = UpdatesDownloaded,
        ReadyToInstall = ReadyForUpdate,
        LatestApplicationVersion = VersionIsUpToDate,
        Error = FailedToInstallUpdates,
    }
}
