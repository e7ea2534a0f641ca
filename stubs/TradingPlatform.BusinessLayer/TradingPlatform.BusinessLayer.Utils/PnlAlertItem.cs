// Stand-in for the trading platform's API: a user's P/L alert: fires when the P/L of a position in the symbol reaches
// the target value.
namespace TradingPlatform.BusinessLayer.Utils
{
    public partial class PnlAlertItem : ITriggerItem
    {
        public Symbol Symbol { get; set; }
        public bool IsChecked { get; set; }
        public double TargetValue { get; set; }
    }
}
