// Stand-in for the trading platform's API: the application's workspace settings.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public sealed partial class Application
    {
        public SettingsManager SettingsManager { get; } = new SettingsManager();
    }
}
