// Stand-in for the trading platform's API: the connection's history metadata under the name that the backtest result connection reads.
namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Connection
    {
        public HistoryMetadata HistoryMetaData => this.HistoryMetadata;
    }
}
