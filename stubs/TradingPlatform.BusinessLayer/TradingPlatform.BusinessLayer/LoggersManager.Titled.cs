// Stand-in for the trading platform's API: a log entry with a title (as under a tag) and no connection.
namespace TradingPlatform.BusinessLayer
{
    public partial class LoggersManager
    {
        public void Log(string title, string message, LoggingLevel level) => this.Log(title, message, level, null);
    }
}
