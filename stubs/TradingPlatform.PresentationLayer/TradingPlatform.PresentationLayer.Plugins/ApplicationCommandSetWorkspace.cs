// Stand-in for the trading platform's API: asks the platform to switch to the workspace of that id.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class ApplicationCommandSetWorkspace : ApplicationCommand
    {
        public string WorkspaceId { get; set; }
    }
}
