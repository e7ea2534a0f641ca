// Stand-in for the trading platform's API: the rest of what the chart's model holds for its panel (the account, the style
// of the bars, the time zone, the ranges and styles it offers) and the changes it tells its listeners of.
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.View;
using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.Model
{
    public partial class ChartMvcModel
    {
        public event Action<MvcModelItemBase<ModelDataType>> ModelItemChanged;

        public Account Account { get; set; }

        public ChartDrawingType ChartDrawingType { get; set; }

        /// <summary>Whether the chart shows the bars out of its sessions too.</summary>
        public bool ShowAllSessions { get; set; }

        public ChartDrawingType CurrentType => this.ChartDrawingType;

        public BusinessLayer.TimeZone CurrentTimeZone => Core.Instance.TimeUtils.SelectedTimeZone;

        /// <summary>The ranges the chart offers: the one it has (none before a range is set); kept in the cache of the
        /// ranges that charts offer.</summary>
        public Dictionary<string, DateTimeRange> GetAllowedRanges()
        {
            var ranges = this.Range == null ? new Dictionary<string, DateTimeRange>() : new Dictionary<string, DateTimeRange> { [this.Range.ToString()] = this.Range };
            AddToAllowedRangesCache(ranges);
            return ranges;
        }

        public IList<ChartDrawingType> GetAllowedStyles() => Enum.GetValues<ChartDrawingType>();

        public void SetRange(DateTimeRange range)
        {
            this.Range = range;
            this.RaiseItemChanged(ModelDataType.RangeChanged, range);
        }

        public void RaiseItemChanged(ModelDataType itemType, object value) =>
            this.ModelItemChanged?.Invoke(new MvcModelItemBase<ModelDataType>(itemType, value));
    }
}
