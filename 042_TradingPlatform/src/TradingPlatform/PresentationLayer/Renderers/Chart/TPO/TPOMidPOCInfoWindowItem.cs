/*
 * Shows the TPO profile's POCLevel in the chart's info window, labelled Mid POC in both long and
 * short form and formatted with the instrument's price formatting.
 */
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.Chart.InfoWindow;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.TPO {

/// <summary>
/// Info-window field with the profile's POC level, formatted as a price.
/// </summary>
internal class TPOMidPOCInfoWindowItem : InfoWindowItemBase
{
  protected override string LongName
  {
    get
    {
      return loc.key("Mid POC");
    }
  }

  protected override string ShortName
  {
    get
    {
      return loc.key("Mid POC");
    }
  }

  public TPOMidPOCInfoWindowItem(TradingPlatform.PresentationLayer.Renderers.Chart.Chart chart)
    : base(chart)
  {
  }

  protected override string GetText(InfoWindowData data)
  {
    // With no TPO item in the data, the base class text is shown instead of a price.
    return data.TPOItem == null ? base.GetText(data) : SymbolExtensions.FormatPrice(context.Instrument, data.TPOItem.POCLevel, context.Model);
  }
}
}
