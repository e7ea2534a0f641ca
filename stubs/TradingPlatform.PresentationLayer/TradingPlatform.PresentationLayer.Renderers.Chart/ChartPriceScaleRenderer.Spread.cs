// Stand-in for the trading platform's API: where a chart window's price scale is (right of the window's client area) and
// the price markers that the chart's renderers hand it, drawn as plates with their text at their row (their own when
// given, else their price's).
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartPriceScaleRenderer
    {
        public Rectangle Rectangle;

        public override void Draw(Graphics gr, ChartWindow window, ChartWindowsContainerBase windowsContainer, object advParams = null)
        {
            if (advParams is not ChartRendererDrawingAdvancedParams param)
                return;
            foreach (var pointer in param.DrawPointers)
            {
                if (pointer is not DrawPricePointer marker)
                    continue;
                var font = marker.Font ?? Plugins.Resources.Fonts.RobotoRegular;
                int height = font.Height + 2;
                int y = marker.Y >= 0 ? marker.Y : (int)window.PointsConverter.GetScreenY(marker.Price);
                var plate = new Rectangle(this.Rectangle.X, y - height / 2, this.Rectangle.Width, height);
                gr.FillRectangle(marker.BackBrush, plate);
                if (marker.BorderPen != null)
                    gr.DrawRectangle(marker.BorderPen, plate);
                gr.DrawString(marker.Text, font, marker.FontBrush, plate, marker.Format ?? Utils.StringFormatCenterCenter);
            }
        }
    }
}
