/*
 * Declares the three popup screen kinds and the lifecycle calls each screen exposes, from
 * populating and localizing to clearing, timer ticks and disposal.
 */
namespace OptionAnalyticsPanel.AdditionalScreens.OptionAnalyticsPopupScreen.Screens
{
    public enum OptionAnalyticsPopupScreenType
    {
        Series,
        Overlay,
        WhatIf
    }

    public interface IOptionAnalyticsPopupScreen
    {
        void Populate();
        void Localize();
        void Dispose();
        void PrepareAndClear();
        void OnAsyncTimer();
    }
}
