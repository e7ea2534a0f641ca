// Stand-in for the trading platform's API: a logger of its own that a caller asks for (named, writing to its folder);
// it is not one of the platform's loggers, so only what the caller logs through it goes there.
namespace TradingPlatform.BusinessLayer
{
    public sealed partial class LoggersManager
    {
        public ILogger GetLogger(LoggerConfig config)
        {
            var logger = new FileLogger();
            logger.Configure(config);
            return logger;
        }
    }
}
