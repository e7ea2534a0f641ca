// Stand-in for the trading platform's API: a toolbar button shown as active (e.g. a feature that is on), in its own text
// colour while active.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public partial class ToolBarRendererButtonItem
    {
        public bool Active { get; set; }

        public Brush FontBrushActive { get; set; }
    }
}
