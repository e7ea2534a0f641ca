// The Symphony orders panel's title and help page (localization keys): each gives its class's and its own name.
namespace OrdersPanel.Orders.ObroVan
{
    internal static class LS
    {
        public const string _Orders = nameof(LS) + "." + nameof(_Orders);
        public const string HelpURL_OrdersPanel = nameof(LS) + "." + nameof(HelpURL_OrdersPanel);
    }
}
