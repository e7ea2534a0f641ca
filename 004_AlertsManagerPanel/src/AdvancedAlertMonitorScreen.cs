/*
 * Opens the advanced alert monitor as a tool screen that shows a header, is centred on screen and
 * is never cached. It pairs an AdvancedAlertMonitorViewModel with an AdvancedAlertMonitorView
 * bound to it, while AlertMonitorScreen supplies the timer, visibility and parameter handling.
 */
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using AlertsManagerPanel.ViewModel;
using AlertsManagerPanel.Views;
using TradingPlatform.BusinessLayer.DataBinding;

namespace AlertsManagerPanel
{
    public class AdvancedAlertMonitorScreen : AlertMonitorScreen
    {
        public static PluginInfo GetInfo() => new()
        {
            Name = nameof(AdvancedAlertMonitorScreen),
            Title = loc.key(LocalizationKeys.ADVANCED_ALERT_MONITOR),
            TemplateName = nameof(AlertsManagerPanel),
            FolderName = nameof(AlertsManagerPanel),
            WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
            {
                CachingBehavior = CachingBehavior.Never,
                PluginType = PluginType.Tool,
                HeaderVisible = true,
                WindowDefaultPositionType = NativeWindowDefaultPositionType.CenterScreen
            }
        };

        public override void Initialize()
        {
            // View model and view must be assigned before base.Initialize, which starts the timer
            // that calls ViewModel.UpdateDescription. OnCancel is handed to the view model so it
            // can close the window.
            ViewModel = new AdvancedAlertMonitorViewModel(OnCancel);
            View = new AdvancedAlertMonitorView(Window.Browser)
            {
                BindingContext = ViewModel
            };

            base.Initialize();
        }
    }
}
