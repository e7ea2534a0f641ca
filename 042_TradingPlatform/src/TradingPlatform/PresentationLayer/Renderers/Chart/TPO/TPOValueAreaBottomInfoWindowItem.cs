/*
 * Shows the TPO profile's VolumeAreaDownPrice in the info window as a price, under the same long
 * and short label, VA Bottom.
 */
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.Chart.InfoWindow;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.TPO {

/// <summary>
/// Info-window field with the value area's lower price.
/// </summary>
internal class TPOValueAreaBottomInfoWindowItem : InfoWindowItemBase
{
  protected override string LongName
  {
    get
    {
      return loc.key("VA Bottom");
    }
  }

  protected override string ShortName
  {
    get
    {
      return loc.key("VA Bottom");
    }
  }

  public TPOValueAreaBottomInfoWindowItem(TradingPlatform.PresentationLayer.Renderers.Chart.Chart chart)
    : base(chart)
  {
  }

  protected override string GetText(InfoWindowData data)
  {
    // Without a TPO item the base text is shown; otherwise the price is formatted for the current
    // instrument and model.
    return data.TPOItem == null ? base.GetText(data) : SymbolExtensions.FormatPrice(context.Instrument, data.TPOItem.VolumeAreaDownPrice, context.Model);
  }
}
}
