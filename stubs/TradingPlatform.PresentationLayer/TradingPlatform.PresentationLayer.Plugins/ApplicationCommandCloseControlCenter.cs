// Stand-in for the trading platform's API: asks the platform to close its control center (its main window), raised to the
// host.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class ApplicationCommandCloseControlCenter : ApplicationCommand
    {
    }
}
