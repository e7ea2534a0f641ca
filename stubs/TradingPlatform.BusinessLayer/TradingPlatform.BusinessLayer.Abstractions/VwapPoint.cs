// Stand-in for the trading platform's API: one VWAP value with its bands' coefficients.
using System;
namespace TradingPlatform.BusinessLayer.Abstractions
{
    public partial class VwapPoint
    {
        public int RangeIndex { get; set; }

        public double Value { get; set; }

        public DateTime TimeLeft { get; set; }

        public double CumulativeVolume { get; set; }

        public double CumulativePriceMVolume { get; set; }

        public double MPDCoefficient { get; set; }

        public double STDCoefficient { get; set; }

        public VwapDirection Direction { get; set; }
    }
}
