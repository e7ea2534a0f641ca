// Stand-in for the trading platform's API: the PnL of a would-be trade (asked of its symbol's vendor) and the trading
// rules that the order entry asks.
namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Core
    {
        public RulesManager RulesManager { get; } = new RulesManager();

        public PnL CalculatePnL(PnLRequestParameters parameters) => parameters?.Symbol?.Connection?.Vendor?.CalculatePnL(parameters);
    }
}
