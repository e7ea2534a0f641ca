// Stand-in for the trading platform's API: the text formats of the chart's cells: left-aligned and centred vertically,
// and one per cell alignment.
using System.Drawing;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public static partial class Utils
    {
        public static StringFormat StringFormatNearCenter { get; } = new StringFormat { Alignment = StringAlignment.Near, LineAlignment = StringAlignment.Center };

        public static StringFormat GetStringFormatFromDataGridViewContentAlignment(NativeAlignment alignment) => new StringFormat
        {
            Alignment = alignment switch { NativeAlignment.Left => StringAlignment.Near, NativeAlignment.Center => StringAlignment.Center, _ => StringAlignment.Far },
            LineAlignment = StringAlignment.Center,
        };
    }
}
