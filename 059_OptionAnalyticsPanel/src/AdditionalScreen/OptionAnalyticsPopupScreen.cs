/*
 * Hosts one of three popup screens (series, overlay or what-if) as a platform plugin in a cached,
 * resizable window, and rebuilds that screen each time it is populated with new parameters.
 * Populate takes an OptionAnalyticsPopupParameters from the "params" entry, clears the screen
 * shown so far, and creates the screen that ScreenType names from Parameter. It then populates and
 * localizes the new screen and fits the window to its HTML. Timer ticks and disposal are passed on
 * to the current screen, and that screen is the state kept between calls.
 */
namespace OptionAnalyticsPanel.AdditionalScreen
{
    using System.Drawing;

    using global::OptionAnalyticsPanel.AdditionalScreens.OptionAnalyticsPopupScreen.Screens;
    using global::OptionAnalyticsPanel.Business;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.PresentationLayer.Plugins;

    public class OptionAnalyticsPopupScreen : Plugin
    {
        public const string NAME = "OptionAnalyticsPopupScreen";

        /// <summary>
        /// The key under which a caller hands the screen the point to open at (the window places itself: nothing reads it).
        /// </summary>
        public const string LocationPopupParameterKey = nameof(LocationPopupParameterKey);

        /// <summary>
        /// The screen now on show. It is null until the first Populate that receives usable
        /// parameters.
        /// </summary>
        private IOptionAnalyticsPopupScreen popupScreen;

        public static PluginInfo GetInfo()
        {
            return new PluginInfo
            {
                Name = NAME,
                TemplateName = NAME,
                FolderName = "OptionAnalyticsPanel",
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
                {
                    WindowDefaultPositionType = NativeWindowDefaultPositionType.TopRight,
                    CachingBehavior = CachingBehavior.Cached,
                    ResizeMode = NativeResizeMode.CanResize,
                    WindowBehavior = NativeWindowBehavior.Custom,
                    ShowInTaskbar = false,
                }
            };
        }

        public override Size DefaultSize => new Size(210, 360);

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void OnAsyncTimer()
        {
            base.OnAsyncTimer();
            this.popupScreen?.OnAsyncTimer();
        }

        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);

            // Without parameters of this type the method stops here, and the current screen stays
            // as it is.
            OptionAnalyticsPopupParameters popuparguments = args.GetParam("params") as OptionAnalyticsPopupParameters;
            if (popuparguments == null)
            {
                return;
            }

            if (this.popupScreen != null)
            {
                // The old screen's HTML and handlers are cleared first, because every screen
                // writes into the same window browser.
                this.popupScreen.PrepareAndClear();
            }

            // Parameter must match the screen type: an IOptionAnalyticsData for Series, and an
            // AnalyticsRenderer for Overlay and WhatIf. Any other object makes the cast throw
            // InvalidCastException.
            switch (popuparguments.ScreenType)
            {
                case OptionAnalyticsPopupScreenType.Series:
                    this.popupScreen = new SeriePopupScreen((IOptionAnalyticsData)popuparguments.Parameter, this.Window.Browser);
                    break;
                case OptionAnalyticsPopupScreenType.Overlay:
                    this.popupScreen = new OverlayPopupScreen((InnerRenderers.AnalyticsRenderer)popuparguments.Parameter, this.Window.Browser);
                    break;
                case OptionAnalyticsPopupScreenType.WhatIf:
                    this.popupScreen = new WhatIfPopupScreen((InnerRenderers.AnalyticsRenderer)popuparguments.Parameter, this.Window.Browser);
                    break;
                default:
                    break;
            }

            // The order matters: Populate builds the HTML, Localize fills in its texts, and only
            // then is the window sized to the finished content.
            this.popupScreen.Populate();
            this.popupScreen.Localize();
            this.AutoSizeWindowToHTMLContent();
        }

        public override ConnectionDependency GetConnectionStateDependency()
        {
            return ConnectionDependency.NoDependency;
        }

        public override void Dispose()
        {
            base.Dispose();
            this.popupScreen?.Dispose();
        }
    }
}
