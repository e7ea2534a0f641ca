// Stand-in for the trading platform's API: the progress of a calculation that runs in the background: its state and
// percent, raised as they change (a handler added after it finished gets the finished state at once, as a calculation
// from loaded history may end before its caller subscribes); waiting ends when it finishes.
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

        private readonly object stateLock = new object();

        private EventHandler<VolumeAnalysisTaskEventArgs> stateChanged;

        public event EventHandler<VolumeAnalysisTaskEventArgs> StateChanged
        {
            add
            {
                bool finished;
                lock (this.stateLock)
                {
                    this.stateChanged += value;
                    finished = this.State == VolumeAnalysisCalculationState.Finished;
                }
                if (finished)
                    value(this, new VolumeAnalysisTaskEventArgs(VolumeAnalysisCalculationState.Finished, this.ProgressPercent));
            }
            remove
            {
                lock (this.stateLock)
                    this.stateChanged -= value;
            }
        }

        public event EventHandler<VolumeAnalysisTaskEventArgs> ProgressChanged;

        internal void SetState(VolumeAnalysisCalculationState state)
        {
            EventHandler<VolumeAnalysisTaskEventArgs> handlers;
            lock (this.stateLock)
            {
                this.State = state;
                handlers = this.stateChanged;
            }
            handlers?.Invoke(this, new VolumeAnalysisTaskEventArgs(state, this.ProgressPercent));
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
