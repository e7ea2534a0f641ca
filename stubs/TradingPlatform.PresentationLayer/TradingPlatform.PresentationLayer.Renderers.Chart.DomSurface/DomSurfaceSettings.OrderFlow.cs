// Stand-in for the trading platform's API: the surface settings' level colours for the other colourings (one colour,
// buy and sell colours, and the five colours of the heat map from the smallest to the largest size).
using System.Drawing;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.DomSurface
{
    public partial class DomSurfaceSettings
    {
        public MultiModeBrush MonochromeColor { get; set; } = new MultiModeBrush(Color.DodgerBlue);

        public MultiModeBrush BichromeBuyColor { get; set; } = new MultiModeBrush(Color.Green);

        public MultiModeBrush BichromeSellColor { get; set; } = new MultiModeBrush(Color.Red);

        public Color HeatmapColor1 { get; set; } = Color.Blue;

        public Color HeatmapColor2 { get; set; } = Color.Cyan;

        public Color HeatmapColor3 { get; set; } = Color.Lime;

        public Color HeatmapColor4 { get; set; } = Color.Yellow;

        public Color HeatmapColor5 { get; set; } = Color.Red;
    }
}
