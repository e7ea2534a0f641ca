// Stand-in for the trading platform's API: the plug-in is told when a key is released in its window and when its window
// gains or loses the focus; the base does nothing with either.
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin
    {
        public virtual void OnKeyUp(NativeKeyEventArgs ev)
        {
        }

        protected virtual void OnFocusChanged()
        {
        }
    }
}
