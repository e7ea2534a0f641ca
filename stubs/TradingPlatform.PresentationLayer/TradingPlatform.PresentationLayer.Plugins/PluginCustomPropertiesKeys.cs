// Stand-in for the trading platform's API: keys of a plug-in's custom properties that say what trading it offers
// (keyboard trading, mouse trading).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public static partial class PluginCustomPropertiesKeys
    {
        public const string SupportsKeyboardTrading = nameof(SupportsKeyboardTrading);
        public const string SupportsMouseTrading = nameof(SupportsMouseTrading);
    }
}
