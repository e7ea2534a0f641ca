// Stand-in for the trading platform's API: asks the platform to save as a new one the current workspace (the platform asks the user for what it needs).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class ApplicationCommandSaveAsWorkspace : ApplicationCommand
    {
    }
}
