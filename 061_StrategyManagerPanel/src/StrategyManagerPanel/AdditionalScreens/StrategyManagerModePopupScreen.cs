/*
 * Shows a modal popup with two checkboxes that switch the metrics and logs tables of a
 * StrategyManagerModeControl on or off. Initialize binds one checkbox controller to each element
 * id in the window's browser and subscribes a change handler to each. Populate takes the control
 * from the parameters and copies its current visibility into the checkboxes. A shared flag mutes
 * the handlers during that copy, so only user clicks write back to the control. Initialize must
 * run before Populate and Localize, since both use the checkbox fields.
 */
namespace StrategyManagerPanel.AdditionalScreens
{
    using System.Drawing;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
    
    // Represents a popup screen for strategy manager mode.
    public sealed class StrategyManagerModePopupScreen : Plugin
    {
        public const string STRATEGY_MANAGER_SELECT_MODE_POPUP_SCREEN_NAME = "StrategyManagerModePopupScreen";

        /// <summary>
        /// Element id that the metrics checkbox controller binds to in the screen's browser view.
        /// </summary>
        private const string METRICS_CHECKBOX_ID = "metrics";

        private const string LOGS_CHECKBOX_ID = "logs";

        // Gets the plugin information for this screen.
        public static PluginInfo GetInfo()
        {
            return new PluginInfo
            {
                Name = "StrategyManagerModePopupScreen",
                TemplateName = "layout.StrategyManagerModePopupScreen-[StrategyManager].template",
                FolderName = "StrategyManagerPanel",
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
                {
                    WindowDefaultPositionType = NativeWindowDefaultPositionType.ParentCenter,
                    CachingBehavior = CachingBehavior.KeepAlive,
                    ResizeMode = NativeResizeMode.None,
                    WindowBehavior = NativeWindowBehavior.Modal,
                    ShowInTaskbar = false,
                }
            };
        }

        // Gets the default size of the popup screen.
        public override Size DefaultSize => new Size(210, 360);

        // Initializes the plugin after its creation.
        public override void Initialize()
        {
            base.Initialize();
            
            // Metrics table checkbox
            metricsTableVisibilityCheckbox = new CheckBoxViewController(Window.Browser, METRICS_CHECKBOX_ID);
            metricsTableVisibilityCheckbox.Initialize();
            metricsTableVisibilityCheckbox.ValueChanged += OnMetricsTableVisibilityChanged;
            metricsTableVisibilityCheckbox.Populate();

            // Logs table checkbox
            logsTableVisibilityCheckbox = new CheckBoxViewController(Window.Browser, LOGS_CHECKBOX_ID);
            logsTableVisibilityCheckbox.Initialize();
            logsTableVisibilityCheckbox.ValueChanged += OnLogsTableVisibilityChanged;
            logsTableVisibilityCheckbox.Populate();
        }

        // Populates the plugin with provided parameters.
        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);
            
            // If args is null or holds no control under this key, the stored modeControl is kept,
            // so a reopened popup reuses the last control.
            if (args?.GetParam("쓷") is StrategyManagerModeControl control)
            {
                modeControl = control;
            }

            // With no control yet, the checkboxes keep whatever values they already have.
            if (modeControl != null)
            {
                // Setting Checked may raise ValueChanged, and the flag makes both handlers return
                // instead of writing the same values back to the control.
                isPopulatingStateChanging = true;
                metricsTableVisibilityCheckbox.Checked = modeControl.IsMetricsTableVisible;
                logsTableVisibilityCheckbox.Checked = modeControl.IsLogsTableVisible;
                isPopulatingStateChanging = false;
            }
        }
        
        // Localizes the popup screen controls.
        public override void Localize()
        {
            base.Localize();
            // Labels go through the loc translation lookup, which needs the checkboxes created in
            // Initialize.
            metricsTableVisibilityCheckbox.Label = loc._("Metrics");
            logsTableVisibilityCheckbox.Label = loc._("Logs");
        }
        
        public override void Dispose()
        {
            base.Dispose();
            // The null checks let Dispose run even if Initialize never created the checkboxes.
            if (metricsTableVisibilityCheckbox != null)
            {
                // Unsubscribing first means a disposed controller no longer calls back into this
                // screen.
                metricsTableVisibilityCheckbox.ValueChanged -= OnMetricsTableVisibilityChanged;
                metricsTableVisibilityCheckbox.Dispose();
            }
            if (logsTableVisibilityCheckbox != null)
            {
                logsTableVisibilityCheckbox.ValueChanged -= OnLogsTableVisibilityChanged;
                logsTableVisibilityCheckbox.Dispose();
            }
        }

        // Event handler for logs table visibility change.
        private void OnLogsTableVisibilityChanged(ViewController s)
        {
            if (isPopulatingStateChanging)
            {
                return;
            }
            
            // The control holds the visibility state, and the popup only forwards the user's
            // choice to it.
            modeControl.IsLogsTableVisible = logsTableVisibilityCheckbox.Checked;
        }
        
        // Event handler for metrics table visibility change.
        private void OnMetricsTableVisibilityChanged(ViewController viewController)
        {
            if (isPopulatingStateChanging)
            {
                return;
            }
            
            modeControl.IsMetricsTableVisible = metricsTableVisibilityCheckbox.Checked;
        }

        /// <summary>
        /// True only while Populate copies the control's state into the checkboxes.
        /// </summary>
        private bool isPopulatingStateChanging;

        private CheckBoxViewController metricsTableVisibilityCheckbox;
        
        private CheckBoxViewController logsTableVisibilityCheckbox;

        /// <summary>
        /// Set by Populate from its parameters and kept across later Populate calls that pass no
        /// control.
        /// </summary>
        private StrategyManagerModeControl modeControl;
    }
}
