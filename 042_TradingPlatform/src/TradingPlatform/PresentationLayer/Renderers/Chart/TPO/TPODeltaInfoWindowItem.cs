using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.Chart.InfoWindow;
using TradingPlatform.PresentationLayer.Renderers.Chart.TPO;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.TPO {

/// <summary>
/// Info-window field with the total delta of the profile, shown as a quantity in lots when lot
/// display is on.
/// </summary>
internal class TPODeltaInfoWindowItem : InfoWindowItemBase
{
  protected override string LongName
  {
    get
    {
      return loc.key("Delta");
    }
  }

  protected override string ShortName
  {
    get
    {
      return loc.key("Dlt");
    }
  }

  public TPODeltaInfoWindowItem(TradingPlatform.PresentationLayer.Renderers.Chart.Chart chart)
    : base(chart)
  {
  }

  protected override string GetText(InfoWindowData data)
  {
    // Volume info is computed from the series history and the current sessions, and may be null,
    // in which case the base text is shown.
    TPOChartItemVolumeInfo itemVolumeInfo = data.TPOItem?.GetTPOChartItemVolumeInfo(this.Series.CashItem.historicalData, context.CurrentSessionContainer);
    if (itemVolumeInfo == null)
      return base.GetText(data);
    return context.FormattedValueProvider.FormatQuantity(itemVolumeInfo.TotalDelta, context.Instrument, VolumeAnalysisUtils.DisplayInLots);
  }
}
}
