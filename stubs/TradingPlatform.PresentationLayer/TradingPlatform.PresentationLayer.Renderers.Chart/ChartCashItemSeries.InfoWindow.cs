// Stand-in for the trading platform's API: a bar's values as the chart's series hands them out by index (from the oldest
// bar) and slot (0-3 open, high, low, close in the scale the series is drawn in, 12 ticks, 13 volume, 18 delta and 21
// trades of its volume analysis, NaN until it has one; the other volume analysis slots are NaN), and a bar's left and
// right time in ticks (UTC).
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartCashItemSeries
    {
        public override double GetValue(int index, int level)
        {
            if (index < 0 || index >= this.Count)
                return double.NaN;
            var item = this.CashItem[this.Count - 1 - index];
            switch (level)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                    var value = item[(PriceType)level];
                    var converter = this.settings.ActiveConverter;
                    return converter == null ? value : converter.Calculate(value);
                case 12:
                    return item[PriceType.Ticks];
                case 13:
                    return item[PriceType.Volume];
                case 18:
                    return item.VolumeAnalysisData?.Total.Delta ?? double.NaN;
                case 21:
                    return item.VolumeAnalysisData?.Total.Trades ?? double.NaN;
                default:
                    return double.NaN;
            }
        }

        public void GetTime(int index, ref long left, ref long right)
        {
            if (index < 0 || index >= this.Count)
                return;
            var item = this.CashItem[this.Count - 1 - index];
            left = item.TimeLeft.Ticks;
            right = item.TimeRight.Ticks;
        }
    }
}
