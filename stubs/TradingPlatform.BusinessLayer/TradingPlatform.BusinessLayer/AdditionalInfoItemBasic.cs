// Stand-in for the trading platform's API: an additional info item that holds a plain value (an account's margin bonus, ...).
namespace TradingPlatform.BusinessLayer
{
    public partial class AdditionalInfoItemBasic : AdditionalInfoItem
    {
    }
}
