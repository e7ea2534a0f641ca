// Stand-in for the trading platform's API: names of the events of the custom actions' editor's elements.
namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers.CustomActions
{
    public static partial class UI_EVENT
    {
        public const string ON_CLICK = "click";
    }
}
