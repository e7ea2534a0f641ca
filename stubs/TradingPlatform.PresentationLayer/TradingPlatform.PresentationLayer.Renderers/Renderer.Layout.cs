// Stand-in for the trading platform's API: the layout of the control that a renderer draws into.
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer.Renderers
{
    public abstract partial class Renderer
    {
        private NativeLayout ownLayout;

        /// <summary>Its control's layout (hiding it hides the control); a renderer without a control keeps its own.</summary>
        public NativeLayout Layout => this.NativeControl?.Layout ?? (this.ownLayout ??= new NativeLayout());
    }
}
