/*
 * Shows how many trades the TPO profile holds, labelled Num. Of Trades or Trade #. The count comes
 * from volume info computed on demand from the series' historical data.
 */
using System.Globalization;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers;
using TradingPlatform.PresentationLayer.Renderers.Chart.InfoWindow;
using TradingPlatform.PresentationLayer.Renderers.Chart.TPO;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.TPO {

/// <summary>
/// Info-window field with the profile's trade count.
/// </summary>
internal class TPOTradesInfoWindowItem : InfoWindowItemBase
{
  protected override string LongName
  {
    get
    {
      return loc.key("Num. Of Trades");
    }
  }

  protected override string ShortName
  {
    get
    {
      return loc.key("Trade #");
    }
  }

  public TPOTradesInfoWindowItem(TradingPlatform.PresentationLayer.Renderers.Chart.Chart chart)
    : base(chart)
  {
  }

  protected override string GetText(InfoWindowData data)
  {
    // The null-conditional call yields null both when there is no TPO item and when the method
    // returns null; either way the base text is used.
    TPOChartItemVolumeInfo itemVolumeInfo = data.TPOItem?.GetTPOChartItemVolumeInfo(this.Series.CashItem.historicalData, context.CurrentSessionContainer);
    // The invariant culture keeps the count free of culture-specific digit grouping.
    return itemVolumeInfo == null ? base.GetText(data) : itemVolumeInfo.TotalTrades.ToString(CultureInfo.InvariantCulture);
  }
}
}
