/*
 * Carries what each info-window item's GetText needs to describe one bar: its index, whether to
 * abbreviate, and optional TPO and DOM-surface entries.
 */
using TradingPlatform.PresentationLayer.Renderers.Chart.DomSurface;
using TradingPlatform.PresentationLayer.Renderers.Chart.TPO;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.InfoWindow
{
    public class InfoWindowData
    {
        public required int BarIndex { get; init; }
        public required bool IsAbbreviate { get; init; }
        public TPOChartItem? TPOItem { get; set; }
        public DomSurfaceInfoItem? DomSurfaceInfoItem { get; set; }
    }
}
