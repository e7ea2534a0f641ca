/*
 * Lists every symbol a chart panel shows, the main symbols first and then one per overlay. It also
 * builds a plugin title that appends the current history aggregation to the usual symbol title
 * text. The enumeration is lazy, so chart.Overlays is read only when a caller iterates past the
 * main symbols.
 */
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking;
using TradingPlatform.PresentationLayer.Plugins.Services.SymbolsMapping;
using TradingPlatform.PresentationLayer.Renderers.LadderView;

namespace ChartPanel
{
    public partial class ChartPanel : Plugin,
        IGetOrderParameters,
        IIndicatorSupportedPlugin,
        IAggregationSupportedPlugin,
        IDrawingToolSupportedPlugin,
        ISymbolsMappingDependency,
        ILinkable,
        ILinkingArgumentProvider,
        ILinkingArgumentHandler,
        ISupportGlobalRefreshAndReloadHistory

    {
        /// <summary>
        /// 获取当前symbol及叠加图的所有symbol
        /// </summary>
        /// <returns></returns>
        IEnumerable<Symbol> GetAllCurrentSymbols()
        {
            foreach (var item in CurrentSymbols())
            {
                yield return item;
            }
            // Overlay symbols are not deduplicated against the main ones, so a symbol shown both
            // ways is yielded twice.
            foreach (var item in chart.Overlays)
            {
                yield return item.Symbol;
            }
        }
    }
}
namespace ChartPanelTitles
{
    class HistoryAggregationPluginTitle : SymbolInPluginTitle
    {
        private readonly ChartPanel.ChartPanel panel;
        public HistoryAggregationPluginTitle(ChartPanel.ChartPanel p) : base(p)
        {
            this.panel = p;
        }
        public override ICustomPluginTitleType Type => base.Type;
        public override string Text
        {
            get
            {
                string obj = base.Text;
                // With no aggregation set, the title is just the base symbol title text.
                if (this.panel.CurrentHistoryAggregation != null)
                {
                    obj = obj + a.bj.쓢쒿() + this.panel.CurrentHistoryAggregation.ToString();
                }
                return obj;
            }
        }
    }
}
