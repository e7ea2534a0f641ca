// Stand-in for the trading platform's API: one VWAP value in a VWAP history, with its range and its bands' coefficients.
namespace TradingPlatform.BusinessLayer.Abstractions
{
    public partial interface IVwapHistoryItem : IHistoryItem
    {
        int RangeIndex { get; }

        double Value { get; }

        double STDCoefficient { get; }

        double MPDCoefficient { get; }

        VwapDirection Direction { get; }

        /// <summary>The price at that deviation from the VWAP (below it when negative).</summary>
        double GetDeviationPrice(double deviation);
    }
}
