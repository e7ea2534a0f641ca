/*
 * Builds DOM surface historical data for this instrument and keeps a per-symbol cache of
 * compressed history items between uses. On creation, cached items for the symbol seed the new
 * data, and its three events are passed on through this instance's own events. On disposal those
 * handlers are removed and the data's compressed items replace the cache entry, so the next
 * request for that symbol starts from them until ClearCache empties the cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Renderers.Chart.Extensions;

#nullable disable
namespace TradingPlatform.PresentationLayer.Renderers.Chart.DomSurface;

/// <summary>Represents the DOM surface instrument.</summary>
public class DomSurfaceCashItem : CashItem
{
  private readonly Dictionary<Symbol, List<IHistoryItem>> _historyCache = new Dictionary<Symbol, List<IHistoryItem>>();

  /// <summary>
  /// The event fires when the Level 2 data for historical data is initialized.
  /// </summary>
  public event Action Level2DataInitialized;

  /// <summary>Event Item when the history is loaded.</summary>
  public event Action HistoryLoaded;

  /// <summary>
  /// The event fires when historical data was removed from history.
  /// </summary>
  public event Action<int> ItemsCutted;

  protected override HistoricalData CreateHistoricalData(HistoryRequestParameters request)
  {
    List<IHistoryItem> historyItemList;
    // On a cache miss TryGetValue leaves the list null, so the first request for a symbol
    // initializes with null.
    this._historyCache.TryGetValue(request.Symbol, out historyItemList);
    DomSurfaceHistoricalData surfaceHistoricalData = new DomSurfaceHistoricalData(request.Symbol);
    surfaceHistoricalData.IndicatorCalculationBehavior = IndicatorCalculationBehavior.Stream;
    DomSurfaceHistoricalData data = surfaceHistoricalData;
    // Handlers are attached before Initialize, so events raised during initialization already
    // reach this item's subscribers.
    data.Level2DataInitialized += new Action(this.HistoricalDataLevel2DataInitialized);
    data.HistoryLoaded += new Action(this.HistoricalDataHistoryLoaded);
    data.ItemsCutted += new Action<int>(this.HistoricalDataItemsCutted);
    data.Initialize(historyItemList);
    return (HistoricalData) data;
  }

  private void HistoricalDataItemsCutted(int number)
  {
    // Copying the delegate to a local keeps the null check and the call on the same handler list
    // even if a subscriber detaches in between.
    Action<int> itemsCutted = this.ItemsCutted;
    if (itemsCutted == null)
      return;
    itemsCutted(number);
  }

  private void HistoricalDataLevel2DataInitialized()
  {
    Action cutted = this.Level2DataInitialized;
    if (cutted == null)
      return;
    cutted();
  }

  private void HistoricalDataHistoryLoaded()
  {
    Action historyLoaded = this.HistoryLoaded;
    if (historyLoaded == null)
      return;
    historyLoaded();
  }

  protected override void DisposeHistoricalData(HistoricalData historicalData)
  {
    switch (historicalData)
    {
      case DomSurfaceHistoricalData data:
        // Removal with new delegates works because delegate equality compares target and method;
        // without it this item would stay subscribed to disposed data.
        data.Level2DataInitialized -= new Action(this.HistoricalDataLevel2DataInitialized);
        data.HistoryLoaded -= new Action(this.HistoricalDataHistoryLoaded);
        data.ItemsCutted -= new Action<int>(this.HistoricalDataItemsCutted);
        this._historyCache[data.Symbol] = data.Compress();
        break;
    }
    base.DisposeHistoricalData(historicalData);
  }

  /// <summary>Clears instrument cache.</summary>
  public void ClearCache() => this._historyCache.Clear();
}
