// Stand-in for the trading platform's API: a hotkey created without information (the platform lists it with none, and no
// key runs it).
namespace TradingPlatform.PresentationLayer.Plugins.Hotkeys
{
    public abstract partial class Hotkey
    {
        protected Hotkey()
        {
        }
    }
}
