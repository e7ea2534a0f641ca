/*
 * Info window row for the hovered price, labelled Ask in short form and Price in long form. It
 * rounds the hovered vertical value to the symbol's tick size and formats it with the chart model.
 * When the data carries no DOM surface item, it falls back to the base text.
 */
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Chart.InfoWindow;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.DomSurface
{
    partial class DomSurfaceInfoWindowRenderer
    {
        private class AskItem : TextItemLongShortNames
        {
            public AskItem(Chart chart) : base(chart)
            { }

            /// <inheritdoc />
            protected override string ShortName => loc.key("Ask");

            /// <inheritdoc />
            protected override string LongName => loc.key("Price");

            /// <inheritdoc/>
            protected override string GetText(InfoWindowData data)
            {
                DomSurfaceInfoItem item = data.DomSurfaceInfoItem;
                
                if (item == null)
                {
                    return base.GetText(data);
                }

                double value = Symbol.RoundPriceToTickSize(item.HoverWindowYValue);
                return Symbol.FormatPrice(value, context.Model);
            }
        }
    }
}
