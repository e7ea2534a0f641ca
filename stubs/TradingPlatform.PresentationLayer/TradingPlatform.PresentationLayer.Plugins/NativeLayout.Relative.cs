// Stand-in for the trading platform's API: a window laid out inside its parent window: its margins in percent of the
// parent's area (the parent's bounds less the fixed, non-client margin), which the window keeps when the parent resizes.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeLayout
    {
        public NativeThickness MarginRelative { get; private set; }

        public NativeThickness MarginNonClient { get; private set; }

        public INativeWindow RelativeTo { get; private set; }

        public void SetRelativeMarginType(NativeThickness marginRelative, INativeWindow parent, NativeThickness marginNonClient)
        {
            (this.MarginRelative, this.RelativeTo, this.MarginNonClient) = (marginRelative, parent, marginNonClient);
        }

        /// <summary>The bounds that the margins give inside the parent's bounds.</summary>
        public Rectangle GetRelativeBounds(Rectangle parent)
        {
            var area = Rectangle.FromLTRB(parent.Left + (int)this.MarginNonClient.Left, parent.Top + (int)this.MarginNonClient.Top,
                parent.Right - (int)this.MarginNonClient.Right, parent.Bottom - (int)this.MarginNonClient.Bottom);
            return Rectangle.FromLTRB(area.Left + (int)(area.Width * this.MarginRelative.Left / 100), area.Top + (int)(area.Height * this.MarginRelative.Top / 100),
                area.Right - (int)(area.Width * this.MarginRelative.Right / 100), area.Bottom - (int)(area.Height * this.MarginRelative.Bottom / 100));
        }
    }
}
