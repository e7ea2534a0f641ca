// Stand-in for the trading platform's API: the application's updates manager.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public sealed partial class Application
    {
        public UpdatesManager UpdatesManager { get; } = new UpdatesManager();
    }
}
