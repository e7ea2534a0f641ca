// Stand-in for the trading platform's API: the user's P/L alerts, kept as one setting value.
namespace TradingPlatform.BusinessLayer.Utils
{
    public partial class PnlAlertsContainer
    {
        public PnlAlertItem[] PnlAlerts { get; set; }
    }
}
