// Stand-in for the trading platform's API: what a fill also carries for the trades history (the user trades storage keeps it).
namespace TradingPlatform.BusinessLayer.Integration
{
    public partial class MessageTrade
    {
        public PositionImpactType PositionImpactType { get; set; }
        public string OrderTypeId { get; set; }
        public string PositionId { get; set; }
        public string Comment { get; set; }
    }
}
