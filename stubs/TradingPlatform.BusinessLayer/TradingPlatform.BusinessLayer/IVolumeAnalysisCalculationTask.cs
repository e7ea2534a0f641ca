// Stand-in for the trading platform's API: a volume analysis calculation: its result, filled as it goes, and its progress.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial interface IVolumeAnalysisCalculationTask : IDisposable
    {
        VolumeAnalysisData Result { get; }

        IVolumeAnalysisCalculationProgress Progress { get; }
    }
}
