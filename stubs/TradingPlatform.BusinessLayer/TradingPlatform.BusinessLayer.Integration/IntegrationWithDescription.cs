// Stand-in for the trading platform's API: a vendor that the platform lists with its description and licence rules.
namespace TradingPlatform.BusinessLayer.Integration
{
    public partial class IntegrationWithDescription : Vendor
    {
    }
}
