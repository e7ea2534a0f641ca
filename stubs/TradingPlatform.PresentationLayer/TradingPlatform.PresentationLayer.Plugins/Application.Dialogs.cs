// Stand-in for the trading platform's API: the application's general settings and its notifications.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public sealed partial class Application
    {
        public GeneralSettings Settings { get; } = new GeneralSettings();

        public Notifications Notifications { get; } = new Notifications();
    }
}
