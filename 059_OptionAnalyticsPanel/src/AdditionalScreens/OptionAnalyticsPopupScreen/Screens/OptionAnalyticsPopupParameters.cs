/*
 * Carries the kind of popup screen to open and the object that screen is built from.
 */
namespace OptionAnalyticsPanel.AdditionalScreens.OptionAnalyticsPopupScreen.Screens
{
    public class OptionAnalyticsPopupParameters
    {
        public OptionAnalyticsPopupScreenType ScreenType { get; set; }

        public object Parameter { get; set; }
    }
}
