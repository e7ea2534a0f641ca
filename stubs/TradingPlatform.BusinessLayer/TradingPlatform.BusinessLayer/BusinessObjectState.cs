// Stand-in for the trading platform's API: how far a business object (symbol, account) is loaded; an alias stands for
// one that was saved and is not found again yet; a fake one stands in for a name that no connection offers (nothing to read).
namespace TradingPlatform.BusinessLayer
{
    public enum BusinessObjectState
    {
        Partially,
        Fully,
        Alias,
        Deleted,
        Removed = Deleted,
        Fake,
        Fine = Fully,
        Normal = Fully,
        Fair = Fully,
        Real = Fully,
        Expired,
        Fabricated = Fake,
    }
}
