/*
 * Holds the symbol, quantity formatter and largest ask or bid size that market depth rows read
 * when building cells. Setters are internal, and rows keep a reference to the same object, so
 * later updates show up on their next read.
 */
#nullable disable
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;

namespace ChartPanel.Internal
{
internal class MarketDepthTableSettings
{
  private Symbol symbol;
  private IFormattedValueProvider formattedValueProvider;
  /// <summary>
  /// Used as the maximum of the size histogram column.
  /// </summary>
  private double maxAskBidSize;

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

  public double MaxAskBidSize
  {
    get => this.maxAskBidSize;
    internal set => this.maxAskBidSize = value;
  }

  public MarketDepthTableSettings()
  {
  }
}
}
