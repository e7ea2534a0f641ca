// Stand-in for the trading platform's API: the TPO chart's info window: 042's TPO rows (the profile's start, TPO count,
// POC, mid price, value area, rotation factor, volume, trades, delta) for the profile that holds the bar under the mouse.
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.PresentationLayer.Renderers.Chart.InfoWindow;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.TPO
{
    public class TPOChartInfoWindowRenderer : ChartInfoWindowRenderer
    {
        public TPOChartInfoWindowRenderer(TPOChart chart, ChartWindow window)
            : base(chart, window)
        {
        }

        protected override void InitializeItems() => this.Items = new List<InfoItem>
        {
            new TPOStartDateInfoWindowItem(this.Chart), new TPOStartTimeInfoWindowItem(this.Chart), new TPOCountInfoWindowItem(this.Chart),
            new TPOMidPOCInfoWindowItem(this.Chart), new TPOMidPriceInfoWindowItem(this.Chart), new TPOValueAreaTopInfoWindowItem(this.Chart),
            new TPOValueAreaBottomInfoWindowItem(this.Chart), new TPORFInfoWindowItem(this.Chart), new TPOVolumeInfoWindowItem(this.Chart),
            new TPOTradesInfoWindowItem(this.Chart), new TPODeltaInfoWindowItem(this.Chart),
        };

        protected override InfoWindowData GetInfoWindowData(ChartCashItemSeries cashItemSeries)
        {
            var data = base.GetInfoWindowData(cashItemSeries);
            data.TPOItem = (cashItemSeries?.CashItem as TPOChartCasheItem)?.Profiles.FirstOrDefault(p => p.LeftIndex <= data.BarIndex && data.BarIndex <= p.RightIndex);
            return data;
        }
    }
}
