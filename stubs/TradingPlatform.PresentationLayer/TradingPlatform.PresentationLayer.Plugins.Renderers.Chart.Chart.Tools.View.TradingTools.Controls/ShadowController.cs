// Stand-in for the trading platform's API: the backdrop drawn behind a trading object's plate on the chart (the plate's
// rectangle widened by a few pixels); a press inside it is a press on the plate.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.Chart.Tools.View.TradingTools.Controls
{
    public class ShadowController
    {
        private const int Spread = 2;

        public static Rectangle GetShadowRect(Rectangle plate) => Rectangle.Inflate(plate, Spread, Spread);

        public void Draw(Graphics gr, Brush brush, Rectangle plate) => gr.FillRectangle(brush, GetShadowRect(plate));
    }
}
