// Stand-in for the trading platform's API: the outcome of checking an order request, with the reason of a refusal.
namespace TradingPlatform.BusinessLayer
{
    public partial class ValidateResult
    {
        public ValidateState State { get; set; }
        public string Reason { get; set; }
    }
}
