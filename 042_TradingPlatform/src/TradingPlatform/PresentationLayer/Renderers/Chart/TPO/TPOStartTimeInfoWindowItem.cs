using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.Chart.InfoWindow;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.TPO {
/// <summary>
/// Info-window field with the profile's start time; HeaderSortIndex 10 places it after the start
/// date.
/// </summary>
internal class TPOStartTimeInfoWindowItem : InfoWindowItemBase, TradingPlatform.PresentationLayer.Renderers.Chart.Internal.ISortableHeaderItem
{
  protected override string LongName
  {
    get
    {
      return loc.key("Start Time");
    }
  }

  protected override string ShortName
  {
    get
    {
      return loc.key("i");
    }
  }

  public TPOStartTimeInfoWindowItem(TradingPlatform.PresentationLayer.Renderers.Chart.Chart chart)
    : base(chart)
  {
  }

  public int HeaderSortIndex => 10;

  protected override string GetText(InfoWindowData data)
  {
    if (data.TPOItem == null)
      return base.GetText(data);
    // Uses the long time format so seconds show for short profiles.
    return Core.Instance.TimeUtils.GetFormatedLongTime(Core.Instance.TimeUtils.ConvertFromUTCToTimeZone(data.TPOItem.LeftTime, context.CurrentTimeZone));
  }

  public bool DrawLabel => false;
}
}
