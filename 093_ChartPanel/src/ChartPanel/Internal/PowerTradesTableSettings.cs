/*
 * Holds the symbol, quantity formatter and display timezone that power trades rows read when
 * building cells. Setters are internal, and rows keep a reference to this object, so later updates
 * appear on their next GetCellValue call.
 */
#nullable disable
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;

namespace ChartPanel.Internal
{
internal class PowerTradesTableSettings
{
  private Symbol symbol;
  private IFormattedValueProvider formattedValueProvider;
  /// <summary>
  /// Target zone for the UTC conversion in the start and end time columns.
  /// </summary>
  private TradingPlatform.BusinessLayer.TimeZone timeZone;

  public Symbol Symbol
  {
    get => this.symbol;
    internal set => this.symbol = value;
  }

  public IFormattedValueProvider FormattedValueProvider
  {
    get => this.formattedValueProvider;
    internal set => this.formattedValueProvider = value;
  }

  public TradingPlatform.BusinessLayer.TimeZone TimeZone
  {
    get => this.timeZone;
    internal set => this.timeZone = value;
  }

  public PowerTradesTableSettings()
  {
  }
}
}
