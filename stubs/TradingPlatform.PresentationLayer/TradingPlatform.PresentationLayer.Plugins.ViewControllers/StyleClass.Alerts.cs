// Stand-in for the trading platform's API: the style class of a settings screen's sub-section (an alert's settings).
namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public static partial class StyleClass
    {
        public const string SettingsControlsContainer_SubSection = nameof(SettingsControlsContainer_SubSection);
    }
}
