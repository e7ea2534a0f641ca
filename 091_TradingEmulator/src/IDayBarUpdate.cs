/*
 * Contract that returns a DayBar from either a quote message or a history holder.
 */
using TradingPlatform.BusinessLayer;

namespace TradingEmulator
{
    public interface IDayBarUpdate
    {
        DayBar UpdateByQuote(MessageQuote quoteMsg);
        DayBar UpdateByHistory(HistoryHolder holder);
    }
}
