// Stand-in for the trading platform's API: a rule naming a licence package that the connection needs.
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.BusinessLayer.Integration
{
    public partial class LicenceMessageRule : MessageRule
    {
    }
}
