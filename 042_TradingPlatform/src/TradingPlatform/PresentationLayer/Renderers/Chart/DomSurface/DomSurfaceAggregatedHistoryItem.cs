/*
 * Extends the DOM surface history item with buy and sell size values, held in plain backing fields
 * that the setters fill without checks.
 */
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Renderers.Chart.Extensions;

#nullable disable
namespace TradingPlatform.PresentationLayer.Renderers.Chart.DomSurface;

public class DomSurfaceAggregatedHistoryItem : DomSurfaceHistoryItem
{
  /// <summary>
  /// Both sizes stay zero until set.
  /// </summary>
  private double _buyLastSize;
  private double _sellLastSize;

  public double BuyLastSize
  {
    get => this._buyLastSize;
    set => this._buyLastSize = value;
  }

  public double SellLastSize
  {
    get => this._sellLastSize;
    set => this._sellLastSize = value;
  }
}
