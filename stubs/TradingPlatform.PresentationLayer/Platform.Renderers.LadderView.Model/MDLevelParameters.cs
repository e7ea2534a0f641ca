// Stand-in for the trading platform's API: the colours of one level of the market depth control.
using System.Drawing;

namespace Platform.Renderers.LadderView.Model
{
    public class MDLevelParameters
    {
        public Color Color { get; set; }
        public Color ColorFont { get; set; }
        public Pen pen { get; set; }
    }
}
