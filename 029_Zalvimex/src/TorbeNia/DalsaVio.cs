/*
 * Shows a window of alert balloons, one for each AlertMessageItem handed to Populate, after
 * playing the default alert sound once. Each balloon is a controller drawn in the window's
 * browser; its Completed event leads to OnClose, which drops and disposes it and closes the window
 * once none remain. Hiding the window runs each remaining item's cancel handler and disposes every
 * balloon. UpdateSettings copies stored alert containers into the shared PnlAlertManager and
 * switches off its automatic updating.
 */
using TorbeNia;
using PnLAlerts;
using Resources;
using System.Collections.Generic;
using System.Drawing;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.BusinessLayer.Utils.Sounds;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using Zalvimex.PNL_Alert_FREE;

namespace TorbeNia
{
    /// <summary>
    /// PnLAlerts plugin is used to show PnLAlerts balloons
    /// </summary>
    public class DalsaVio : Plugin
    {
        /// <summary>
        /// One controller per balloon on screen; entries leave the list through OnClose, Dispose or
        /// the window being hidden.
        /// </summary>
        private List<AlertMessageViewController> _balloonPLAlerts;       

        /// <summary>
        /// Static description the platform reads for this plugin: a non-activating, topmost window
        /// with a header, placed at the top right, kept in memory and left out of the taskbar.
        /// </summary>
        public static PluginInfo GetInfo()
        {
            return new PluginInfo
            {
                Name = StringTable.PluginName(),
                Title = loc.key(StringTable.PluginTitleKey()),
                WindowParameters =
                new NativeWindowParameters(NativeWindowParameters.Screen)
                {
                    WindowBehavior = NativeWindowBehavior.NonActivating,
                    CachingBehavior = CachingBehavior.PersistInMemory,
                    WindowDefaultPositionType = NativeWindowDefaultPositionType.TopRight,
                    ShowInTaskbar = false,
                    HeaderVisible = true,
                    Topmost = true,
                    CloseButtonOffsetX = 12
                }
            };
        }

        public override Size DefaultSize => new(500, 390);

        public override void Initialize()
        {
            base.Initialize();
            this.Window.VisibleChangedNative += this.Window_VisibleChanged;
            _balloonPLAlerts = new List<AlertMessageViewController>();
        }

        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);

            // Nothing is shown and no sound plays unless the parameter is a AlertMessageItem array.
            // A null args or a parameter of another type leaves the window empty.
            if (args?.GetParam(StringTable.AlertMessagesParamKey()) is AlertMessageItem[] parameters)
            {
                // The sound is sent once per Populate call, before any balloon is built, however
                // many items the array holds, even none.
                Application.Instance.SendCommand(new ApplicationCommandPlaySound
                {
                    SoundName = Sound.DefaultAlert
                });

                foreach (var alertMsg in parameters)            
                    CreateAndAddBalloonPLAlert(alertMsg);               
            }
        }

        public override void Dispose()
        {
            base.Dispose();

            if (this.Window != null)    
                this.Window.VisibleChangedNative -= this.Window_VisibleChanged;
            
            foreach (var balloonPLAlertControl in _balloonPLAlerts)            
                RemoveAndDisposeBalloonPLAlert(balloonPLAlertControl);                        

            _balloonPLAlerts.Clear();
        }

        public override void UpdateSettings()
        {
            // Turned off on every settings update, whether or not either setting below is found.
            PnlAlertManager.Instance.AllowAutoUpdate = false;

            // A setting that is missing or of another type leaves the manager's current container
            // in place.
            if (Application.Instance.Settings.GetSettingValue(StringTable.AlertsContainerSettingKey()) is PnlAlertsContainer pnlAlertsContainer)
                PnlAlertManager.Instance.AlertsContainer = pnlAlertsContainer;
            if (Application.Instance.Settings.GetSettingValue(StringTable.TimeInTradeSettingKey()) is TimeInTradeContainer timeInTradeContainer)
            {
                PnlAlertManager.Instance.TimeInTradeContainer = timeInTradeContainer;
            }
        }

        private void CreateAndAddBalloonPLAlert(AlertMessageItem alertMsg)
        {
            var balloonPLAlertControl = new AlertMessageViewController(Window.Browser, alertMsg, StringTable.BalloonViewName());
            // Completed is how a balloon reports it is done; OnClose then removes it and may close
            // the window.
            balloonPLAlertControl.Completed += OnClose;
            balloonPLAlertControl.Initialize();
            balloonPLAlertControl.Populate();
            balloonPLAlertControl.Localize();

            // Covers a balloon being added before Initialize has created the list.
            _balloonPLAlerts ??= new List<AlertMessageViewController>();
            _balloonPLAlerts.Add(balloonPLAlertControl);   
        }

        private void RemoveAndDisposeBalloonPLAlert(AlertMessageViewController balloonPLAlertControl)
        {
            if (balloonPLAlertControl != null)
            {
                // Detached first so a Completed raised during or after disposal cannot reach
                // OnClose and touch the list again.
                balloonPLAlertControl.Completed -= OnClose;
                balloonPLAlertControl.Dispose();
            }   
        }

        private void OnClose(AlertMessageViewController balloonPLAlertControl)
        {
            _balloonPLAlerts.Remove(balloonPLAlertControl);
            RemoveAndDisposeBalloonPLAlert(balloonPLAlertControl);
            // When the last balloon closes the window closes too, with the close passed through
            // Window.Invoke.
            if (_balloonPLAlerts.Count == 0)
                Window.Invoke(() => Window.Close(PluginClosingContext.CloseWindow));
        }

        private void Window_VisibleChanged(INativeWindow obj)
        {
            // Only the change to hidden is handled; becoming visible leaves the balloons alone.
            if (!obj.IsVisibleNative)
            {
                if (_balloonPLAlerts?.Count > 0)
                {
                    foreach (var balloonPLAlertControl in _balloonPLAlerts)
                    {
                        // Each remaining item's cancel handler runs, if one is set, before its
                        // controller is disposed, so hiding the window counts as cancelling every
                        // open alert.
                        balloonPLAlertControl.MessageItem.OnCancelHandler?.Invoke();
                        RemoveAndDisposeBalloonPLAlert(balloonPLAlertControl);
                    }                    

                    _balloonPLAlerts.Clear();
                }
            }
        }
    }
}
