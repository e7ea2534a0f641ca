// Stand-in for the trading platform's API: an object whose current settings can become the defaults of new ones.
namespace TradingPlatform.BusinessLayer
{
    public partial interface ISetAsDefault
    {
        void SetAsDefault();
    }
}
