// Stand-in for the trading platform's API: a bar holding the traded volume at each price.
using System;
using System.Collections.Generic;
using System.Linq;
namespace TradingPlatform.BusinessLayer
{
    public partial class HistoryItemVolumeProfile : HistoryItem
    {
        public HistoryItemVolumeProfile()
        {
        }

        public HistoryItemVolumeProfile(HistoryItemVolumeProfile other)
        {
            this.TicksLeft = other.TicksLeft;
            this.TicksRight = other.TicksRight;
            this.PriceLevels = other.PriceLevels.ToDictionary(p => p.Key, p => p.Value.Copy());
        }

        public Dictionary<double, VolumeDataItem> PriceLevels { get; set; } = new Dictionary<double, VolumeDataItem>();

        public override double this[PriceType priceType] => priceType switch
        {
            PriceType.Volume => this.PriceLevels.Values.Sum(l => l.Volume),
            PriceType.High => this.PriceLevels.Count > 0 ? this.PriceLevels.Keys.Max() : double.NaN,
            PriceType.Low => this.PriceLevels.Count > 0 ? this.PriceLevels.Keys.Min() : double.NaN,
            _ => double.NaN,
        };
    }
}
