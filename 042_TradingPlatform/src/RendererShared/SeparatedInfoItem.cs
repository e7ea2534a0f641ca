using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace RendererShared
{
    /// <summary>
    /// A row of the info window that the box keeps apart from the rows above it.
    /// </summary>
    abstract class SeparatedInfoItem : InfoItem
    {
        protected SeparatedInfoItem(Chart chart) : base(chart)
        {
        }
    }
}
