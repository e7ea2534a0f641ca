// Stand-in for the trading platform's API: a broker's request to convert (part of) a position into another product.
namespace TradingPlatform.BusinessLayer
{
    public partial class ConvertPositionRequestParameters : ClosePositionRequestParameters
    {
        public string ProductCode { get; set; }
    }
}
