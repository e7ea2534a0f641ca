// Stand-in for the trading platform's API: where an order request comes from (the platform's own panels).
namespace TradingPlatform.BusinessLayer
{
    public static partial class SendingSources
    {
        public const string Internal = nameof(Internal);
    }
}
