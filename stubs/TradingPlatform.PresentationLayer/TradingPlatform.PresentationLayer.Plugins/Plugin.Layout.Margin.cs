// Stand-in for the trading platform's API: the part of a plug-in's window that its caption takes (the stand-in window
// draws no caption).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin
    {
        public NativeThickness NonClientMargin { get; protected set; }
    }
}
