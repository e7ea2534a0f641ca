/*
 * Snapshot of what lies under the cursor on a DOM surface chart, read by the info window rows.
 */
namespace TradingPlatform.PresentationLayer.Renderers.Chart.DomSurface;

public class DomSurfaceInfoItem
{
    public long HoverWindowXValue { get; init; }
    public double HoverWindowYValue { get; init; }
    public double? HoveredSize { get; init; }
    public DomSurfaceHistoryItem[] HistoryItems { get; init; }
}
