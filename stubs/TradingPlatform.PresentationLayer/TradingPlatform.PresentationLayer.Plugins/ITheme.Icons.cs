// Stand-in for the trading platform's API: the icons of a theme that panels' buttons show.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface ITheme
    {
        string PauseIcon { get; }
        string RunIcon { get; }
        string RefreshIcon { get; }
        string PropertiesIcon { get; }
        string EditIcon { get; }
        string DeleteIcon { get; }
    }
}
