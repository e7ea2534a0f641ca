// Stand-in for the trading platform's API: a volume analysis calculation's state or progress changed.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class VolumeAnalysisTaskEventArgs : EventArgs
    {
        public VolumeAnalysisTaskEventArgs(VolumeAnalysisCalculationState calculationState, int progressPercent)
        {
            this.CalculationState = calculationState;
            this.ProgressPercent = progressPercent;
        }

        public VolumeAnalysisCalculationState CalculationState { get; }

        public int ProgressPercent { get; }
    }
}
