/*
 * Header row of the DOM surface info window, with sort index 0 and its label drawn, showing the
 * hovered time. The hovered horizontal value is read as UTC ticks, converted to the chart's time
 * zone and printed as month/day/year with a 12-hour clock.
 */
using System;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Chart.InfoWindow;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.DomSurface
{
    partial class DomSurfaceInfoWindowRenderer
    {
        private class TitleItem : TextItemLongShortNames, IHeader
        {
            public TitleItem(Chart chart) : base(chart)
            { }

            /// <inheritdoc />
            protected override string ShortName => loc.key("Time");

            /// <inheritdoc />
            protected override string LongName => loc.key("hintStandardInfoWindowPriceBarTime");

            /// <inheritdoc />
            public int HeaderSortIndex => 0;

            /// <inheritdoc />
            public bool DrawLabel => true;

            /// <inheritdoc/>
            protected override string GetText(InfoWindowData data)
            {
                DomSurfaceInfoItem item = data.DomSurfaceInfoItem;
                // A missing item or a zero or negative value uses the base text.
                if (item is not { HoverWindowXValue: > 0 })
                {
                    return base.GetText(data);
                }

                var dateTime = new DateTime(item.HoverWindowXValue, DateTimeKind.Utc);
                
                dateTime = Core.Instance.TimeUtils.ConvertFromUTCToTimeZone(dateTime, context.CurrentTimeZone);

                // A converted time still in year 1 lies at the very start of the DateTime range,
                // so the row reads No trades instead of a time.
                if (dateTime.Year <= 1)
                {
                    return "No trades";
                }

                return dateTime.ToString("M/d/yyyy h:mm:ss tt");
            }
        }
    }
}
