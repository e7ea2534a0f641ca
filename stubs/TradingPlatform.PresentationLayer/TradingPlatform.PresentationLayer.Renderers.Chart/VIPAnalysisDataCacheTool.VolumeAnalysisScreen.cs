// Stand-in for the trading platform's API: what the volume analysis screen edits on a VIP analysis line tool: whether it
// is shown, its ranges, the field its POC lines are found by, and a reload over the chart's sessions in a time zone.
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class VIPAnalysisDataCacheTool
    {
        public bool Visible { get; set; } = true;

        public VolumeAnalysisField Field { get; set; }

        public List<WeekPOCLineDataCacheToolItem> AllItems { get; } = new List<WeekPOCLineDataCacheToolItem>();

        public ISessionsContainer Sessions { get; private set; }

        public TradingPlatform.BusinessLayer.TimeZone TimeZone { get; private set; }

        /// <summary>The additional ranges are offered only while the tool is shown.</summary>
        public void UpdateAdditionalRangesVisibility()
        {
            foreach (var item in this.AllItems.Where(i => i.Additional))
                item.Hidden = !this.Visible;
        }

        /// <summary>Starts loading the ranges' volumes again over these sessions in this time zone.</summary>
        public void ReloadData(ISessionsContainer sessions, bool keepCache, bool onlyLast, TradingPlatform.BusinessLayer.TimeZone timeZone)
        {
            this.Sessions = sessions;
            this.TimeZone = timeZone;
            this.LoadingTaskWasInitiazed = true;
            this.LoadingTaskInProcess = this.Visible;
        }
    }
}
