/*
 * Shows the TPO profile's MidPointLevel in the info window, labelled Mid-Price in long form and
 * Mid in short form.
 */
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.Chart.InfoWindow;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.TPO {

/// <summary>
/// Info-window field with the profile's mid-point level, formatted by the instrument's price rules.
/// </summary>
internal class TPOMidPriceInfoWindowItem : InfoWindowItemBase
{
  protected override string LongName
  {
    get
    {
      return loc.key("Mid-Price");
    }
  }

  protected override string ShortName
  {
    get
    {
      return loc.key("Mid");
    }
  }

  public TPOMidPriceInfoWindowItem(TradingPlatform.PresentationLayer.Renderers.Chart.Chart chart)
    : base(chart)
  {
  }

  protected override string GetText(InfoWindowData data)
  {
    // When the data has no TPO item, the base text is returned; otherwise MidPointLevel goes
    // through SymbolExtensions.FormatPrice with the current instrument and model.
    return data.TPOItem == null ? base.GetText(data) : SymbolExtensions.FormatPrice(context.Instrument, data.TPOItem.MidPointLevel, context.Model);
  }
}
}
