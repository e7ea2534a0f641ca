// Stand-in for the trading platform's API: what a logger is configured with.
namespace TradingPlatform.BusinessLayer
{
    public partial class LoggerConfig
    {
        public string LoggerName { get; set; }

        public string OutputFolderPath { get; set; }

        public LoggerScope Scope { get; set; }
    }
}
