// Stand-in for the trading platform's API: a connection's own log, written through the platform's loggers.
namespace TradingPlatform.BusinessLayer
{
    public partial class ConnectionLogger
    {
        public void Log(string message) => Core.Instance.Loggers.Log($"{this.Name}: {message}", LoggingLevel.Verbose, this.ConnectionId);
    }
}
