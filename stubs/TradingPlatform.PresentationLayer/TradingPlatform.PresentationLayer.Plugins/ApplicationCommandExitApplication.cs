// Stand-in for the trading platform's API: the command that asks the application to exit.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class ApplicationCommandExitApplication : ApplicationCommand
    {
    }
}
