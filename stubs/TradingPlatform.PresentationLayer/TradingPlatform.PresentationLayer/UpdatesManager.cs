// Stand-in for the trading platform's API: the application's updates. There is no update server here: a requested
// update (its version kept as the one in process; none asked: the latest) starts downloading, finds nothing to download
// and goes back to the state it was in, so nothing is installed.
using System;

namespace TradingPlatform.PresentationLayer
{
    public partial class UpdatesManager
    {
        public VersionManagerState State { get; private set; } = VersionManagerState.VersionIsUpToDate;

        /// <summary>Set when this version is out of support.</summary>
        public string OutOfSupportCaption { get; set; }

        public event Action StateChanged;

        public event Action<float> DownloadProgressChanged;

        public void UpdateToSpecificVersion(Version version)
        {
            var previous = this.State;
            this.CurrentUpdateProcessVersion = version ?? this.LatestAvailableVersion;
            this.SetState(VersionManagerState.DownloadingUpdates);
            this.DownloadProgressChanged?.Invoke(0);
            this.SetState(previous);
        }

        /// <summary>Installs what was downloaded; the stand-in has no installer, so a downloaded update fails to install.</summary>
        public void ApplyUpdates()
        {
            if (this.State == VersionManagerState.UpdatesDownloaded)
                this.SetState(VersionManagerState.FailedToInstallUpdates);
        }

        private void SetState(VersionManagerState state)
        {
            this.State = state;
            this.StateChanged?.Invoke();
        }
    }
}
