// Stand-in for the trading platform's API: a ladder row's orders one by one (market by order), when a column asks for
// them (null: not asked).
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Scalper.Model
{
    public partial class ScalperDataItemBase
    {
        public IReadOnlyList<Level2Quote> DetailedLevels { get; set; }
    }
}
