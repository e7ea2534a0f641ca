using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.Chart.InfoWindow;

namespace 쓀 {

/// <summary>
/// Info-window field with the value area's lower price.
/// </summary>
internal class TPOValueAreaBottomInfoWindowItem : 쓀쒌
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

  protected override string 쒵(InfoWindowData data)
  {
    return data.TPOItem == null ? base.쒵(data) : SymbolExtensions.FormatPrice(쓳쓴.Instrument, data.TPOItem.VolumeAreaDownPrice, 쓳쓴.Model);
  }
}
}
