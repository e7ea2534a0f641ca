// Stand-in for the trading platform's API: tells the user which parts of a trading operation on many orders or
// positions failed (an error for each).
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public static partial class AdvancedTradingOperationResultExtensions
    {
        public static void NotifyFailure(this AdvancedTradingOperationResult result)
        {
            foreach (var failure in result.Failures)
                Application.Instance.Notifications.ShowError(failure.Message);
        }
    }
}
