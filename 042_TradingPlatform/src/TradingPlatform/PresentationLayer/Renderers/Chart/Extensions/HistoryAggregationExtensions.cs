using TradingPlatform.BusinessLayer;

#nullable disable
namespace TradingPlatform.PresentationLayer.Renderers.Chart.Extensions;

/// <summary>
/// Provides extension methods helpful for the <see cref="T:TradingPlatform.BusinessLayer.HistoryAggregation" />.
/// </summary>
public static class HistoryAggregationExtensions
{
  /// <summary>
  /// Verifies whether the <see cref="T:TradingPlatform.BusinessLayer.HistoryAggregation" /> is one tick.
  /// </summary>
  /// <param name="aggregation">History aggregation.</param>
  /// <returns>True - one tick, otherwise - false.</returns>
  public static bool IsOneTick(this HistoryAggregation aggregation) => aggregation is HistoryAggregationTick;
}
