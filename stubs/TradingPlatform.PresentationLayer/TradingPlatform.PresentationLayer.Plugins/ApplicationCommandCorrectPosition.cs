// Stand-in for the trading platform's API: asks the platform to move a window that was let go so that it doesn't cover
// another (raised to the host).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class ApplicationCommandCorrectPosition : ApplicationCommand
    {
        public IPlugin Plugin { get; set; }
    }
}
