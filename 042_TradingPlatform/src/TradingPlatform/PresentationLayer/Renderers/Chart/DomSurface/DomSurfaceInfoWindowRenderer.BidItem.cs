/*
 * Info window row for the hovered size, labelled Bid in short form and Size in long form.
 */
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Chart.InfoWindow;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.DomSurface
{
    partial class DomSurfaceInfoWindowRenderer
    {
        private class BidItem : TextItemLongShortNames
        {
            public BidItem(Chart chart) : base(chart)
            { }

            /// <inheritdoc />
            protected override string ShortName => loc.key("Bid");

            /// <inheritdoc />
            protected override string LongName => loc.key("Size");

            /// <inheritdoc/>
            protected override string GetText(InfoWindowData data)
            {
                DomSurfaceInfoItem item = data.DomSurfaceInfoItem;
                
                // The pattern fails when the item is null or its HoveredSize has no value, and
                // either case uses the base text. Otherwise the size is formatted as a quantity,
                // in lots or not according to the volume-analysis setting.
                if (item is not { HoveredSize: {} })
                {
                    return base.GetText(data);    
                }

                var value = item.HoveredSize.Value;
                
                return context.FormattedValueProvider.FormatQuantity(value, Symbol, VolumeAnalysisUtils.DisplayInLots);
            }
        }
    }
}
