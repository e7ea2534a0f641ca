// Stand-in for the trading platform's API: a log entry written under a tag (the part of the program that writes it).
namespace TradingPlatform.BusinessLayer
{
    public partial class LoggersManager
    {
        public void Log(string tag, string message, LoggingLevel loggingLevel, string connection) =>
            this.Log($"[{tag}] {message}", loggingLevel, connection);
    }
}
