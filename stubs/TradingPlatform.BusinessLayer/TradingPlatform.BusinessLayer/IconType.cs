// Stand-in for the trading platform's API: the icon of a settings group's action.
namespace TradingPlatform.BusinessLayer
{
    public enum IconType
    {
        Custom,
        Trash,
        Duplicate,
        Accept,
        StaticRemove,
        Image,
        Font,
    }
}
