/*
 * Shows the TPO profile's total volume, labelled Num. Of Volume or Vol. #, computed on demand from
 * the series' historical data and the current session container.
 */
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.Chart.InfoWindow;
using TradingPlatform.PresentationLayer.Renderers.Chart.TPO;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.TPO {

/// <summary>
/// Info-window field with the profile's total volume, shown as a quantity that may be in lots.
/// </summary>
internal class TPOVolumeInfoWindowItem : InfoWindowItemBase
{
  protected override string LongName
  {
    get
    {
      return loc.key("Num. Of Volume");
    }
  }

  protected override string ShortName
  {
    get
    {
      return loc.key("Vol. #");
    }
  }

  public TPOVolumeInfoWindowItem(TradingPlatform.PresentationLayer.Renderers.Chart.Chart chart)
    : base(chart)
  {
  }

  protected override string GetText(InfoWindowData data)
  {
    // Null here means there is no TPO item or no volume info, and leads to the base text.
    TPOChartItemVolumeInfo itemVolumeInfo = data.TPOItem?.GetTPOChartItemVolumeInfo(this.Series.CashItem.historicalData, context.CurrentSessionContainer);
    // VolumeAnalysisUtils.DisplayInLots is read on every call, so changing it alters this field's
    // text from the next call on.
    return itemVolumeInfo == null ? base.GetText(data) : context.FormattedValueProvider.FormatQuantity(itemVolumeInfo.TotalVolume, context.Instrument, VolumeAnalysisUtils.DisplayInLots);
  }
}
}
