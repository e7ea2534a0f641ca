/*
 * Reads one history item into a PriceBar for the column logic, accepting bar, tick and last-trade
 * items and returning false for any other kind.
 */
namespace PointsAndFigures
{
  using TradingPlatform.BusinessLayer;

  internal static class HistoryItemExtensions
  {
    public static bool TryGetBar(this IHistoryItem historyItem, Symbol symbol, HistoryType historyType, out PriceBar bar)
    {
      // Times are set before the type checks, so they are filled even when the method returns
      // false.
      bar = new PriceBar()
      {
        TicksLeft = historyItem.TicksLeft,
        TicksRight = historyItem.TicksRight
      };

      if (historyItem is HistoryItemBar historyItemBar)
      {
        // A bar contributes its Close as the price, along with its own high, low and volume
        // figures.
        bar.Price = historyItemBar.Close;
        bar.High = historyItemBar.High;
        bar.Low = historyItemBar.Low;
        bar.Volume = historyItemBar.Volume;
        bar.QuoteAssetVolume = historyItemBar.QuoteAssetVolume;
        bar.Ticks = historyItemBar.Ticks;
        bar.OpenInterest = historyItemBar.OpenInterest;
        bar.FundingRate = historyItemBar.FundingRate;
        return true;
      }

      if (historyItem is HistoryItemTick historyItemTick)
      {
        // Tick items use the ask only for Ask history. Every other history type uses the bid and
        // its size.
        if (historyType != HistoryType.Ask)
        {
          bar.Price = bar.High = bar.Low = (double) historyItemTick.Bid;
          bar.Volume = historyItemTick.BidSize;
        }
        else
        {
          bar.Price = bar.High = bar.Low = (double) historyItemTick.Ask;
          bar.Volume = historyItemTick.AskSize;
        }

        bar.Ticks = 1L;
        return true;
      }

      if (!(historyItem is HistoryItemLast historyItemLast))
        return false;

      // A trade is one price, so Price, High and Low are equal; it counts as one tick and also
      // carries open interest and funding rate, which the tick branch leaves unset.
      bar.Price = bar.High = bar.Low = historyItemLast.Price;
      bar.Volume = historyItemLast.Volume;
      bar.QuoteAssetVolume = historyItemLast.QuoteAssetVolume;
      bar.Ticks = 1L;
      bar.OpenInterest = historyItemLast.OpenInterest;
      bar.FundingRate = historyItemLast.FundingRate;
      return true;
    }
  }
}
