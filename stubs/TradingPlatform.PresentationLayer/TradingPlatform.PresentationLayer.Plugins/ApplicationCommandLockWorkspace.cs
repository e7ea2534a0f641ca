// Stand-in for the trading platform's API: asks the platform to hide or show all the bars of the current workspace.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class ApplicationCommandLockWorkspace : ApplicationCommand
    {
    }
}
