// Stand-in for the trading platform's API: one trading session of a sessions container.
namespace TradingPlatform.BusinessLayer
{
    public partial interface ISession
    {
    }
}
