using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Chart.InfoWindow;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.TPO {

/// <summary>
/// Info-window field with the profile's RF value as plain text.
/// </summary>
internal class TPORFInfoWindowItem : InfoWindowItemBase
{
  protected override string LongName
  {
    get
    {
      return loc.key("RF");
    }
  }

  protected override string ShortName
  {
    get
    {
      return loc.key("RF");
    }
  }

  public TPORFInfoWindowItem(TradingPlatform.PresentationLayer.Renderers.Chart.Chart chart)
    : base(chart)
  {
  }

  /// <summary>
  /// ToString uses the current culture.
  /// </summary>
  protected override string GetText(InfoWindowData data)
  {
    return data.TPOItem == null ? base.GetText(data) : data.TPOItem.RF.ToString();
  }
}
}
