// Stand-in for the trading platform's API: asks the platform to remove the workspace of that id.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class ApplicationCommandRemoveWorkspace : ApplicationCommand
    {
        public string WorkspaceId { get; set; }
    }
}
