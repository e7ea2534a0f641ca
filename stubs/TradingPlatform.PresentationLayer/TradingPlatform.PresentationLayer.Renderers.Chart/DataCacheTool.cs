// Stand-in for the trading platform's API: a drawing's data: its symbol and its points (time, price).
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class DataCacheTool
    {
        public Symbol Symbol { get; set; }

        public List<double[]> Points { get; } = new List<double[]>();
    }
}
