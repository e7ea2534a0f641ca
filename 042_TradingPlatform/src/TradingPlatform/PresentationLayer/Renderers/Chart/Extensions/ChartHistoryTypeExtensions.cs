using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;

#nullable disable
namespace TradingPlatform.PresentationLayer.Renderers.Chart.Extensions;

/// <summary>
/// Provides extension methods helpful for a chart history type manipulation.
/// </summary>
public static class ChartHistoryTypeExtensions
{
  /// <summary>Gets chart history type title.</summary>
  /// <param name="chartHistoryType">Chart history type.</param>
  /// <param name="symbol">Symbol.</param>
  /// <param name="aggregation">History aggregation.</param>
  /// <returns>Title of the chart history type.</returns>
  public static string Format(
    this ChartHistoryType chartHistoryType,
    Symbol symbol,
    HistoryAggregation aggregation)
  {
    // Non-default types use their own description. Default names the symbol's history type, shown
    // as bid/ask on tick aggregation unless the symbol is by trades, e.g. "(Bid/Ask)".
    if (chartHistoryType != ChartHistoryType.Default)
      return chartHistoryType.GetDescription();
    HistoryType historyType = symbol.HistoryType;
    if (historyType != HistoryType.LastTrade && aggregation.IsOneTick())
      historyType = HistoryType.ByBidAsk;
    return $"({((Enum) historyType).GetDescription()})";
  }

  /// <summary>
  /// Verifies whether the chart history type is allowed for the given symbol and aggregation.
  /// </summary>
  /// <param name="chartHistoryType">Chart history type.</param>
  /// <param name="symbol">Symbol.</param>
  /// <param name="aggregation">History aggregation.</param>
  /// <returns>True - allowed, otherwise - false.</returns>
  public static bool IsAllowed(
    this ChartHistoryType chartHistoryType,
    Symbol symbol,
    HistoryAggregation aggregation)
  {
    // Missing or fake symbols allow no history type.
    if (symbol == null || symbol.State == BusinessObjectState.Fake)
      return false;
    // Tick and time aggregations each have their own list of allowed types.
    bool flag = aggregation.IsOneTick();
    HistoryType[] collection = flag ? symbol.HistoryMetadata.AllowedHistoryTypesHistoryAggregationTick : symbol.HistoryMetadata.AllowedHistoryTypesHistoryAggregationTime;
    switch (chartHistoryType)
    {
      // Ask, Bid and bid/ask average are only for time aggregation, and ByBidAsk only for tick;
      // trades and mark are allowed for both.
      case ChartHistoryType.ByAsk:
        return Enumerable.Contains<HistoryType>((IEnumerable<HistoryType>) collection, HistoryType.Ask) && !flag;
      case ChartHistoryType.ByBid:
        return Enumerable.Contains<HistoryType>((IEnumerable<HistoryType>) collection, HistoryType.Bid) && !flag;
      case ChartHistoryType.ByTrades:
        return Enumerable.Contains<HistoryType>((IEnumerable<HistoryType>) collection, HistoryType.LastTrade);
      case ChartHistoryType.ByMark:
        return Enumerable.Contains<HistoryType>((IEnumerable<HistoryType>) collection, HistoryType.Mark);
      case ChartHistoryType.ByBidAskAverage:
        return Enumerable.Contains<HistoryType>((IEnumerable<HistoryType>) collection, HistoryType.BidAskAverage) && !flag;
      case ChartHistoryType.ByBidAsk:
        return Enumerable.Contains<HistoryType>((IEnumerable<HistoryType>) collection, HistoryType.ByBidAsk) & flag;
      default:
        // Unknown values are refused; Default is always allowed for a real symbol.
        return chartHistoryType == ChartHistoryType.Default;
    }
  }
}
