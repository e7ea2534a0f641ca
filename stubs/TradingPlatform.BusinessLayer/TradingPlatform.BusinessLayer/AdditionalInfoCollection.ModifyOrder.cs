// Stand-in for the trading platform's API: the number of an object's additional info items.
namespace TradingPlatform.BusinessLayer
{
    public partial class AdditionalInfoCollection
    {
        public int Count => this.items.Count;
    }
}
