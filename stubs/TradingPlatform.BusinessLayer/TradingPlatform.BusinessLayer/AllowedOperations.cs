// Stand-in for the trading platform's API: the trading operations that a symbol and account allow.
namespace TradingPlatform.BusinessLayer
{
    public partial class AllowedOperations
    {
        public bool AllowBreakEven { get; set; }
    }
}
