// Stand-in for the trading platform's API: the progress of a volume analysis calculation.
using System;
using System.Threading;

namespace TradingPlatform.BusinessLayer
{
    public partial interface IVolumeAnalysisCalculationProgress : IDisposable
    {
        VolumeAnalysisCalculationState State { get; }

        int ProgressPercent { get; }

        event EventHandler<VolumeAnalysisTaskEventArgs> StateChanged;

        event EventHandler<VolumeAnalysisTaskEventArgs> ProgressChanged;

        void AbortLoading();

        void Wait(CancellationToken token);
    }
}
