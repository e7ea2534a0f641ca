/*
 * Power Trades view modes, with the first four explicitly numbered 0 to 3.
 */
using System.ComponentModel;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.VolumeAnalysisRenderers.PowerTrades
{
    public enum PowerTradesViewMode
    {
        [Description("Full")]
        Full = 0,

        [Description("Table result")]
        TableResult = 1,

        [Description("Market depth")]
        MarketDepth = 2,

        [Description("None")]
        None = 3,
        /// <summary>
        /// PriceArea has no explicit value, so it follows None and is 4. It has no Description
        /// attribute.
        /// </summary>
        PriceArea,
    }
}
