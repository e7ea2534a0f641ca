// Stand-in for the trading platform's API: the platform's configuration: the language that texts are localized into (the
// stand-in localizes nothing, so none is set).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public static partial class Config
    {
        public static string Language { get; set; }
    }
}
