// Stand-in for the trading platform's API: an asset delivered to an account when a position was settled by delivery.
namespace TradingPlatform.BusinessLayer.Integration
{
    public partial class MessageOpenDeliveredAsset : Message
    {
    }
}
