// Stand-in for the trading platform's API: the symbol whose history stands for a mapped symbol's history of a period
// (ticks, minutes or days), from the active map of that symbol.
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public partial class SymbolsMappingManager
    {
        public bool TryGetHistorySymbol(Symbol symbol, Period period, out Symbol historySymbol)
        {
            var map = this.AllMaps.FirstOrDefault(m => m.IsActive && m.TradableSymbol == symbol);
            historySymbol = map == null ? null
                : period.BasePeriod == BasePeriod.Tick ? map.TickHistorySymbol
                : period.BasePeriod == BasePeriod.Day || period.BasePeriod == BasePeriod.Week || period.BasePeriod == BasePeriod.Month || period.BasePeriod == BasePeriod.Year ? map.DayHistorySymbol
                : map.MinuteHistorySymbol;
            return historySymbol != null;
        }
    }
}
