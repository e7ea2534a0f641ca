// Stand-in for the trading platform's API: the progress of a calculation that runs in the background: its state and
// percent, raised as they change; waiting ends when it finishes.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class VolumeAnalysisCalculationProgress : IVolumeAnalysisCalculationProgress
    {
        internal VolumeAnalysisCalculationProgress()
        {
        }

        public VolumeAnalysisCalculationState State { get; private set; } = VolumeAnalysisCalculationState.Waiting;

        public int ProgressPercent { get; private set; }

        public event EventHandler<VolumeAnalysisTaskEventArgs> StateChanged;

        public event EventHandler<VolumeAnalysisTaskEventArgs> ProgressChanged;

        internal void SetState(VolumeAnalysisCalculationState state)
        {
            this.State = state;
            this.StateChanged?.Invoke(this, new VolumeAnalysisTaskEventArgs(state, this.ProgressPercent));
            if (state == VolumeAnalysisCalculationState.Finished)
                this.done.Set();
        }

        internal void SetProgress(int percent)
        {
            if (percent == this.ProgressPercent)
                return;
            this.ProgressPercent = percent;
            this.ProgressChanged?.Invoke(this, new VolumeAnalysisTaskEventArgs(this.State, percent));
        }
    }
}
