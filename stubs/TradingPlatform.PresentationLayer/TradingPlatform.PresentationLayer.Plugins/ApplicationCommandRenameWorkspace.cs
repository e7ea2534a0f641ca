// Stand-in for the trading platform's API: asks the platform to rename the current workspace (the platform asks the user for what it needs).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class ApplicationCommandRenameWorkspace : ApplicationCommand
    {
    }
}
