// Stand-in for the trading platform's API: the plug-in hears when its window takes a new size.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin
    {
        protected internal virtual void Window_Resize(Size newSize)
        {
        }
    }
}
