/*
 * Bundles the bar period, the history lookback span and the algorithm choice; only this assembly
 * can set them.
 */
using TradingPlatform.BusinessLayer;
using StatMatrixPanel.Core.Algorithm;

namespace CorrelationMatrixPanel
{
    public class CorrelationParams
    {
        public Period TimeFrame { get; internal set; }
        public Period Range { get; internal set; }
        public AlgorithmType Algorithm { get; internal set; }
    }
}
