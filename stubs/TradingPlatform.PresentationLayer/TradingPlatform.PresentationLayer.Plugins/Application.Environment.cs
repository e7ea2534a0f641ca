// Stand-in for the trading platform's API: the machine the platform runs on.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public sealed partial class Application
    {
        public ApplicationEnvironment Environment { get; } = new ApplicationEnvironment();
    }
}
