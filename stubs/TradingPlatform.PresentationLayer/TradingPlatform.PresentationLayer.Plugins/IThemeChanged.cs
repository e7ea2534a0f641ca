// Stand-in for the trading platform's API: a part that follows the platform's theme (told when the selected theme changes).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface IThemeChanged
    {
        void OnThemeChanged();
    }
}
