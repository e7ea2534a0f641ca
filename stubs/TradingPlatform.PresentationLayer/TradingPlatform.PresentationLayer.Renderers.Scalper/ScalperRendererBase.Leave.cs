// Stand-in for the trading platform's API: the mouse leaving the control, handed on to its renderers.
using System;

namespace TradingPlatform.PresentationLayer.Renderers.Scalper
{
    public abstract partial class ScalperRendererBase
    {
        public virtual bool ProcessMouseLeave(EventArgs e) => false;
    }
}
