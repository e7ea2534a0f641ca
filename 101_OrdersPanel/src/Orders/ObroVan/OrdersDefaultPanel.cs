// The folder of the orders panel's defaults, which the Symphony orders panel shares (named after this class).
namespace OrdersPanel.Orders.ObroVan
{
    internal static class OrdersDefaultPanel
    {
    }
}
