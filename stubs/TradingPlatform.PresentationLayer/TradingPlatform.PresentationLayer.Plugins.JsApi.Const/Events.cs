// Stand-in for the trading platform's API: names of the events of its HTML views' elements.
namespace TradingPlatform.PresentationLayer.Plugins.JsApi.Const
{
    public static partial class Events
    {
        public const string CLICK = "click";
    }
}
