// Stand-in for the trading platform's API: how a menu item reacts to a click.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public enum NativeMenuClickType
    {
        Action,
        Classic,
        Click,
        Close,
        Down,
        HideMenu,
        Item,
        KeepOpen,
        Left,
        LeftButtonUp,
        LeftClick,
        MouseDown,
        MouseUp,
        NoCache,
        Radio,
        SubMenu,
        Switch,
        Underlying,
    }
}
