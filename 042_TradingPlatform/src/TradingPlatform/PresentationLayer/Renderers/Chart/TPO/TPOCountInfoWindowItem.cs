using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.Chart.InfoWindow;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.TPO {

/// <summary>
/// Info-window field with the profile's TPO count.
/// </summary>
internal class TPOCountInfoWindowItem : InfoWindowItemBase
{
  protected override string LongName
  {
    get
    {
      return loc.key("TPO");
    }
  }

  protected override string ShortName
  {
    get
    {
      return loc.key("TPO");
    }
  }

  public TPOCountInfoWindowItem(TradingPlatform.PresentationLayer.Renderers.Chart.Chart chart)
    : base(chart)
  {
  }

  /// <summary>
  /// Profiles with no TPO item show the base text.
  /// </summary>
  protected override string GetText(InfoWindowData data)
  {
    return data.TPOItem == null ? base.GetText(data) : data.TPOItem.TPO.ToString();
  }
}
}
