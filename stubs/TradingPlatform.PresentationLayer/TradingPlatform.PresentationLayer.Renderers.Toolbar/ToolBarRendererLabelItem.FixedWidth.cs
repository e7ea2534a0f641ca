// Stand-in for the trading platform's API: a toolbar label kept at a fixed width (whatever its text).
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public partial class ToolBarRendererLabelItem
    {
        public bool UseFixedWidth { get; set; }

        public int FixedWidth { get; set; }

        public override void CalcClientRectangle(int x, int y, Graphics gr)
        {
            base.CalcClientRectangle(x, y, gr);
            if (this.UseFixedWidth)
                this.ClientRectangle.Width = this.FixedWidth;
        }
    }
}
