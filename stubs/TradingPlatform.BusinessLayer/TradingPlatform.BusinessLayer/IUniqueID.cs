// Stand-in for the trading platform's API: an object known by a unique id (a table finds its row by it).
namespace TradingPlatform.BusinessLayer
{
    public partial interface IUniqueID
    {
        string UniqueId { get; }
    }
}
