// Stand-in for the trading platform's API: where a window sits in the window that it is embedded in; its bounds move and
// size it.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeWindow
    {
        public NativeLayout Layout { get; } = new NativeLayout();

        public INativeWindow ParentWindow { get; set; }

        public Rectangle Bounds
        {
            // A window set into another and laid out by relative margins takes its place from its parent's bounds.
            get => this.ParentWindow != null && this.Layout.RelativeTo == this.ParentWindow
                ? this.Layout.GetRelativeBounds(this.ParentWindow.Bounds)
                : new Rectangle(this.Position, this.Size);
            set
            {
                this.Position = value.Location;
                this.Size = value.Size;
                this.ArrangeControls();
            }
        }
    }
}
