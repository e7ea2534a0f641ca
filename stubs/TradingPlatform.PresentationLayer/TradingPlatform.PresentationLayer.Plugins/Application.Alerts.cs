// Stand-in for the trading platform's API: the application's alerts manager (the user's alert monitors).
using TradingPlatform.PresentationLayer.Plugins.Abstractions.CustomActions;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public sealed partial class Application
    {
        public AlertsManager Alerts { get; } = new AlertsManager();
    }
}
