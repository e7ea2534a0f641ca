// Stand-in for the trading platform's API: the names of a settings screen's parameters; each gives its own name.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public static partial class SettingsPluginParameters
    {
        public const string OpenSettings = nameof(OpenSettings);
    }
}
