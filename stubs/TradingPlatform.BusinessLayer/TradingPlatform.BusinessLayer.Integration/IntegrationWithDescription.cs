// Stand-in for the trading platform's API: a vendor that the platform lists with its description and licence rules.
namespace TradingPlatform.BusinessLayer.Integration
{
    public class IntegrationWithDescription : Vendor
    {
    }
}
