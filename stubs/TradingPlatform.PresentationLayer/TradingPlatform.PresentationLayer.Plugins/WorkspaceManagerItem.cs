// Stand-in for the trading platform's API: a workspace as the workspace menus list it.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class WorkspaceManagerItem
    {
        public WorkspaceManagerItem(string id, string text, bool isActive)
        {
            this.Id = id;
            this.Text = text;
            this.IsActive = isActive;
        }

        public string Id { get; }

        public string Text { get; }

        public bool IsActive { get; }
    }
}
