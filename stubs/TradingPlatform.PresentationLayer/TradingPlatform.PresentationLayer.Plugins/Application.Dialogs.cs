// Stand-in for the trading platform's API: the application's general settings.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public sealed partial class Application
    {
        public GeneralSettings Settings { get; } = new GeneralSettings();
    }
}
