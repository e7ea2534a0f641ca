// Stand-in for the trading platform's API: a theme's kind: shipped with the platform, the user's own, or a temporary
// copy of a shipped one being edited.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public enum ThemeType
    {
        Predefined,
        User,
        Example,
    }
}
