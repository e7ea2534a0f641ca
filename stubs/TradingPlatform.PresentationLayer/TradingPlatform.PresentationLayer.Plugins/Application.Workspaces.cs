// Stand-in for the trading platform's API: the platform's workspaces (here the one that its windows open in).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public sealed partial class Application
    {
        private Workspace workspace;

        public Workspace[] Workspaces => new[] { this.workspace ??= new Workspace(this) };
    }
}
