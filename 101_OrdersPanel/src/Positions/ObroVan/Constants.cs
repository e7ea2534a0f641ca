// The Symphony positions panel's menu texts and short name: each gives its class's and its own name.
namespace OrdersPanel.Positions.ObroVan
{
    internal static class Constants
    {
        public const string BreakEven = nameof(Constants) + "." + nameof(BreakEven);
        public const string ClosePositionViaMenu = nameof(Constants) + "." + nameof(ClosePositionViaMenu);
        public const string RemoveFromList = nameof(Constants) + "." + nameof(RemoveFromList);
        public const string SymphonyOrderPanelName = nameof(Constants) + "." + nameof(SymphonyOrderPanelName);
    }
}
