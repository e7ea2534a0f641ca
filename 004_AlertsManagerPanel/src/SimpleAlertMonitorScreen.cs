/*
 * Opens the simple alert monitor as a 490×486 tool screen that is centred and never cached. It
 * pairs a SimpleAlertMonitorViewModel with a SimpleAlertMonitorView bound to it, and
 * AlertMonitorScreen supplies the timer, visibility and parameter handling.
 */
using AlertsManagerPanel.ViewModel;
using AlertsManagerPanel.ViewModel.AlertMonitorViewModels;
using AlertsManagerPanel.Views;
using System.Drawing;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;

namespace AlertsManagerPanel
{
    public class SimpleAlertMonitorScreen : AlertMonitorScreen
    {
        public static PluginInfo GetInfo() => new()
        {
            Name = nameof(SimpleAlertMonitorScreen),
            Title = loc.key(LocalizationKeys.SIMPLE_ALERT_MONITOR),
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

        public override Size DefaultSize => new(490, 486);

        public override void Initialize()
        {
            // Both must exist before base.Initialize, which starts the description timer. OnCancel
            // lets the view model close the window.
            ViewModel = new SimpleAlertMonitorViewModel(OnCancel);
            View = new SimpleAlertMonitorView(Window.Browser)
            {
                BindingContext = ViewModel
            };

            base.Initialize();
        }
    }
}
