// Stand-in for the trading platform's API: the ranges that the charts have offered, for the screens that offer a range
// without a chart of their own (the time-frame picker).
using System.Collections.Generic;
using TradingPlatform.BusinessLayer.Utils;

namespace TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.Model
{
    public partial class ChartMvcModel
    {
        private static readonly Dictionary<string, DateTimeRange> allowedRangesCache = new Dictionary<string, DateTimeRange>();

        public static Dictionary<string, DateTimeRange> GetAllowedRangesCache()
        {
            lock (allowedRangesCache)
                return new Dictionary<string, DateTimeRange>(allowedRangesCache);
        }

        private static void AddToAllowedRangesCache(Dictionary<string, DateTimeRange> ranges)
        {
            lock (allowedRangesCache)
                foreach (var range in ranges)
                    allowedRangesCache[range.Key] = range.Value;
        }
    }
}
