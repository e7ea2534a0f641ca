// Stand-in for the trading platform's API: the licence's rule items and the report of a failed licence check. There
// is no licence server here, so no rule is held; a failed check is written to the platform's log.
namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Licences
    {
        public object GetLicenceRuleItem(string ruleName) => null;

        public void OnLicenceCheckError(string message, string details) => Core.Instance.Loggers.Log(message + details, LoggingLevel.Error);
    }
}
