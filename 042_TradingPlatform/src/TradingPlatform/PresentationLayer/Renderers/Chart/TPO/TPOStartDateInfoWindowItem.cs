using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Chart.InfoWindow;
using TradingPlatform.PresentationLayer.Renderers.Chart.TPO;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.TPO {
/// <summary>
/// Info-window field with the profile's start date in the current time zone; HeaderSortIndex 0 puts
/// it before the start time.
/// </summary>
internal class TPOStartDateInfoWindowItem : InfoWindowItemBase, TradingPlatform.PresentationLayer.Renderers.Chart.Internal.ISortableHeaderItem
{
  protected override string LongName
  {
    get
    {
      return loc.key("Start Date");
    }
  }

  protected override string ShortName
  {
    get
    {
      return loc.key("Start D");
    }
  }

  public TPOStartDateInfoWindowItem(TradingPlatform.PresentationLayer.Renderers.Chart.Chart chart)
    : base(chart)
  {
  }

  public int HeaderSortIndex => 0;

  /// <summary>
  /// Items with no TPO data use the base text.
  /// </summary>
  protected override string GetText(InfoWindowData data)
  {
    if (data.TPOItem == null)
      return base.GetText(data);
    return Core.Instance.TimeUtils.GetFormatedDate(Core.Instance.TimeUtils.ConvertFromUTCToTimeZone(data.TPOItem.LeftTime, context.CurrentTimeZone));
  }

  public bool DrawLabel => false;
}
}
