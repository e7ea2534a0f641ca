// Stand-in for the trading platform's API: a toolbar button's text colour while it is disabled, and the size of its text.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public partial class ToolBarRendererButtonItem
    {
        public Brush FontBrushDisabled { get; set; }

        protected SizeF textSize
        {
            get
            {
                using var bitmap = new Bitmap(1, 1);
                using var graphics = Graphics.FromImage(bitmap);
                return graphics.MeasureString(this.Text ?? string.Empty, this.Font ?? Resources.Fonts.Regular9F);
            }
        }
    }
}
