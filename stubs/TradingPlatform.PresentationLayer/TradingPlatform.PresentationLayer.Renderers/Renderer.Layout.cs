// Stand-in for the trading platform's API: the layout of the control that a renderer draws into.
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer.Renderers
{
    public abstract partial class Renderer
    {
        private readonly NativeLayout ownLayout = new NativeLayout();

        /// <summary>Its control's place in the window's grid (its own while it draws into no window's control).</summary>
        public NativeLayout Layout => (this.NativeControl as RenderingNativeControl)?.Layout ?? this.ownLayout;
    }
}
