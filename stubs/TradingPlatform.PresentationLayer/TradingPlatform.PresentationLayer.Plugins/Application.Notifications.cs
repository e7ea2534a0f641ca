// Stand-in for the trading platform's API: the platform's message boxes and confirmations.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public sealed partial class Application
    {
        public Notifications Notifications { get; } = new Notifications();
    }
}
