/*
 * Hosts a panel that drives a market-replay simulation through one static
 * SimulationEnvironmentControlsAPI shared by every instance of the panel. Initialize builds view
 * controllers over the window's browser elements and wires their clicks to handlers that call
 * Start, Stop and Restart or set CurrentHistoryPlayerSpeed on that API. The API's state-changed
 * event and Populate both funnel into UpdateState, which toggles button and sub-panel visibility,
 * while a periodic timer writes a colored status line from the API state and queue depth. The
 * speed slider and the API speed are kept in step by SpeedToStep and StepToSpeed, and Start is
 * gated by a licence check that is compiled in only for some builds.
 */
using EmulatorBasedHelper;
using EmulatorBasedHelper.CustomRequests;
using Localization;
using SimulationEnvironmentControls;
using SimulationEnvironmentControls.Models;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Gui.Panels.ConnectingPanel;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace MarketReplayPanel
{
    /// <summary>
    /// Per-instance fields are only view controllers; all replay state lives in the static API, so
    /// Initialize must run before Populate, Localize, UpdateState or any handler touches these
    /// fields.
    /// </summary>
    public sealed class MarketReplayPanel : Plugin
    {
        private const string InfoLabel = "infoLabel";
        /// <summary>
        /// Created once in the static constructor and shared by every panel, so Start, Stop,
        /// Restart and speed changes from any open panel act on the same simulation.
        /// </summary>
        private static readonly SimulationEnvironmentControlsAPI simulationControlsApi;
        private ConnectingPanelEntry connectingPanelEntry;
        private ConnectingPanel connectingPanel;
        private ButtonViewController maxSpeedButton;
        private ButtonViewController normalSpeedButton;
        private ButtonViewController stopButton;
        private SliderViewController speedSlider;
        private ButtonViewController startButton;
        private ButtonViewController restartButton;

        /// <summary>
        /// Static description the host reads to register the panel: window options, localized
        /// title, group, sort position, help link and one custom property set to true.
        /// </summary>
        public static PluginInfo GetInfo()
        {
            // Starts from the standard panel parameters and overrides resizing, caching and header
            // buttons; full-screen is the one header button turned off here.
            var panelParams = NativeWindowParameters.Panel;
            panelParams.AllowDrop = true;
            panelParams.ResizeMode = NativeResizeMode.Enabled;
            panelParams.CachingBehavior = CachingBehavior.NoCache;
            panelParams.HeaderVisible = true;
            panelParams.AllowActionsButton = true;
            panelParams.AllowCloseButton = true;
            panelParams.AllowMaximizeButton = true;
            panelParams.AllowFullScreenButton = false;

            return new PluginInfo
            {
                Name = StringTable.PluginName(),
                Title = loc.key(StringTable.PluginTitle()),
                Group = PluginGroup.DataProviderPanel,
                ShortName = StringTable.PluginShortName(),
                SortIndex = 60,
                WindowParameters = panelParams,
                HelpURL = StringTable.HelpUrl(),
                CustomProperties =  new Dictionary<string, object> { { StringTable.CustomPropertyKey(), true } },
            };
        }

        public override bool AllowSaveTemplates => false;

        /// <summary>
        /// Two unit cells wide and one tall; for example, a 100 by 80 unit gives a 200 by 80
        /// default size.
        /// </summary>
        public override Size DefaultSize => new Size(this.UnitSize.Width * 2, this.UnitSize.Height);

        static MarketReplayPanel()
        {
            simulationControlsApi = new SimulationEnvironmentControlsAPI();
        }

        /// <summary>
        /// The subscription made here is removed in Dispose; without that, the long-lived static
        /// API would keep holding and calling this panel's handler after the panel is gone.
        /// </summary>
        public MarketReplayPanel()
        {
            this.AllowCustomTitle = false;

            simulationControlsApi.SubscribeToStateChanged(this.OnStateChanged);
        }

        /// <summary>
        /// Creates every view controller over the browser element ids, hooks its event, then
        /// localizes texts onto them, so each controller exists before Localize writes its tooltip.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            this.connectingPanelEntry = new ConnectingPanelEntry(this.Window.Browser, simulationControlsApi);
            this.connectingPanelEntry.Initialize();

            this.connectingPanel = new ConnectingPanel(this.Window.Browser, simulationControlsApi);
            this.connectingPanel.Initialize();

            this.maxSpeedButton = new ButtonViewController(this.Window.Browser, StringTable.MaxSpeedButtonId());
            this.maxSpeedButton.Initialize();
            this.maxSpeedButton.Click += this.OnMaxSpeedButtonClick;

            this.normalSpeedButton = new ButtonViewController(this.Window.Browser, StringTable.NormalSpeedButtonId());
            this.normalSpeedButton.Initialize();
            this.normalSpeedButton.Click += this.OnNormalSpeedButtonClick;

            this.stopButton = new ButtonViewController(this.Window.Browser, StringTable.StopButtonId());
            this.stopButton.Initialize();
            this.stopButton.Click += this.OnStopButtonClick;

            this.startButton = new ButtonViewController(this.Window.Browser, StringTable.StartButtonId());
            this.startButton.Initialize();
            this.startButton.Click += this.OnStartButtonClick;

            this.restartButton = new ButtonViewController(this.Window.Browser, StringTable.RestartButtonId());
            this.restartButton.Initialize();
            this.restartButton.Click += this.OnRestartButtonClick;

            this.speedSlider = new SliderViewController(this.Window.Browser, StringTable.SpeedSliderId(), StringTable.SpeedSliderLabelId());
            this.speedSlider.Initialize();
            this.speedSlider.ValueChanged += this.OnSpeedSliderValueChanged;
            // Seeds the slider from the API's current speed; a speed SpeedToStep has no case for,
            // such as Max, puts the slider at step 0.
            this.speedSlider.StepsCount = 10;
            this.speedSlider.CurrentStep = SpeedToStep(simulationControlsApi.CurrentHistoryPlayerSpeed);

            this.Localize();
        }

        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);

            // Refresh runs first so the restart decision and UpdateState below see current State
            // and SymbolItems.
            simulationControlsApi.Refresh();

            // A replay that is already past Disconnected and has at least one fully loaded symbol
            // is restarted; Restart runs in a separate task, so Populate does not wait for it and
            // draws the state as it is at this moment.
            if (simulationControlsApi.State != State.Disconnected && simulationControlsApi.SymbolItems.Any(x => x.Symbol != null && x.Symbol.State == BusinessObjectState.Fully))
            {
                Task.Factory.StartNew(() => simulationControlsApi.Restart());
            }

            this.connectingPanelEntry.Populate();
            this.connectingPanel.Populate();
            this.maxSpeedButton.Populate();
            this.normalSpeedButton.Populate();
            this.stopButton.Populate();
            this.speedSlider.Populate();

            // Runs after the controllers are repopulated so visibility and enabled flags reflect
            // the refreshed API state.
            this.UpdateState();
        }

        /// <summary>
        /// Escape or Q acts like the stop button, but only while Working; in any other state the
        /// key does nothing here beyond the base handler.
        /// </summary>
        public override void OnKeyDown(NativeKeyEventArgs ev)
        {
            base.OnKeyDown(ev);

            if (ev.Key == NativeKey.Escape || ev.Key == NativeKey.Q)
            {
                if (simulationControlsApi.State == State.Working)
                {
                    this.OnStopButtonClick(this.stopButton, EventArgs.Empty);
                }
            }
        }

        public override void Localize()
        {
            base.Localize();

            this.UpdateTitle();
            // The four header texts are looked up in the plugin's localization group and written
            // as inner HTML of their elements.
            this.Window.Browser.UpdateHtml(StringTable.HeaderOneId(), HtmlAction.SetInnerHtml, loc._(StringTable.HeaderOneText(), null, StringTable.LocalizationGroup()));
            this.Window.Browser.UpdateHtml(StringTable.HeaderTwoId(), HtmlAction.SetInnerHtml, loc._(StringTable.HeaderTwoText(), null, StringTable.LocalizationGroup()));
            this.Window.Browser.UpdateHtml(StringTable.HeaderThreeId(), HtmlAction.SetInnerHtml, loc._(StringTable.HeaderThreeText(), null, StringTable.LocalizationGroup()));
            this.Window.Browser.UpdateHtml(StringTable.HeaderFourId(), HtmlAction.SetInnerHtml, loc._(StringTable.HeaderFourText(), null, StringTable.LocalizationGroup()));

            this.connectingPanelEntry.Localize();

            this.maxSpeedButton.Tooltip = loc._(StringTable.MaxSpeedTooltip(), null, StringTable.LocalizationGroup());
            this.normalSpeedButton.Tooltip = loc._(StringTable.NormalSpeedTooltip(), null, StringTable.LocalizationGroup());
            this.stopButton.Tooltip = loc._(StringTable.StopTooltip(), null, StringTable.LocalizationGroup());
            this.startButton.Text = loc._(StringTable.StartText(), null, StringTable.LocalizationGroup());
            this.startButton.Tooltip = loc._(StringTable.StartTooltip(), null, StringTable.LocalizationGroup());
            this.restartButton.Text = loc._(StringTable.RestartText(), null, StringTable.LocalizationGroup());
            this.restartButton.Tooltip = loc._(StringTable.RestartTooltip(), null, StringTable.LocalizationGroup());
        }

        /// <summary>
        /// Collects the connection ids each symbol depends on, skipping items whose Symbol is still
        /// null, and removes duplicates; for example, symbols on connections A, A and B give [A,
        /// B], all of which must be connected. With no symbols the array is empty.
        /// </summary>
        public override ConnectionDependency GetConnectionStateDependency()
        {
            var listOfIds = new List<string>();

            foreach (var symbolItem in simulationControlsApi.SymbolItems)
            {
                if (symbolItem.Symbol != null)
                {
                    listOfIds.AddRange(symbolItem.Symbol.GetConnectionStateDependency().DependentConnectionsIds);
                }
            }

            return new ConnectionDependency
            {
                Behavior = ConnectionDependencyBehavior.AllDependentConnectionsMustBeConnected,
                DependentConnectionsIds = listOfIds.Distinct().ToArray()
            };
        }

        /// <summary>
        /// Rewrites the status line on each host timer tick from the shared API's current state.
        /// </summary>
        public override void OnAsyncTimer()
        {
            base.OnAsyncTimer();

            switch (simulationControlsApi.State)
            {
                case State.Working:
                {
                    // The null-conditional tolerates a tick arriving while connectingPanel has not
                    // yet been created.
                    this.connectingPanel?.UpdateCurrentTime();

                    var text = loc._(StringTable.WorkingText(), null, StringTable.LocalizationGroup());
                    var severityType = SeverityType.Normal;

                    // Thresholds are strict: a depth of 1500 gives danger color, 500 gives warning
                    // color, and exactly 100 keeps the plain working text.
                    if (simulationControlsApi.QueueDepth > 1000)
                    {
                        text = loc._(StringTable.QueueDepthPrefix() + simulationControlsApi.QueueDepth + StringTable.QueueDepthSuffix(), null, StringTable.LocalizationGroup());
                        severityType = SeverityType.Danger;
                    }
                    else if (simulationControlsApi.QueueDepth > 100)
                    {
                        text = loc._(StringTable.QueueDepthPrefix() + simulationControlsApi.QueueDepth + StringTable.QueueDepthSuffix(), null, StringTable.LocalizationGroup());
                        severityType = SeverityType.Warning;
                    }

                    this.SetInfoMessage(text, severityType);

                    break;
                }
                // Error text is the localized prefix followed by the API's raw StateDetails, shown
                // in the normal text color rather than danger.
                case State.Error:
                    this.SetInfoMessage(loc._(StringTable.ErrorPrefix(), null, StringTable.LocalizationGroup()) + simulationControlsApi.StateDetails, SeverityType.Normal);
                    break;
                // Any other state clears the label.
                default:
                    this.SetInfoMessage(string.Empty, SeverityType.Normal);
                    break;
            }
        }

        /// <summary>
        /// Static pass-through to the shared API's settings; failures are logged and swallowed in
        /// both directions, so the getter yields an empty list and the setter simply returns.
        /// </summary>
        public static IList<SettingItem> GeneralSettings
        {
            get
            {
                try
                {
                    return simulationControlsApi.Settings;
                }
                catch (Exception e)
                {
                    Core.Instance.Loggers.Log(e);
                    return new List<SettingItem>();
                }
            }
            set
            {
                try
                {
                    simulationControlsApi.Settings = value;
                }
                catch (Exception e)
                {
                    Core.Instance.Loggers.Log(e);
                }
            }
        }

        public override void Dispose()
        {
            // Unsubscribes before base disposal so the static API stops calling UpdateState on
            // this instance.
            simulationControlsApi.UnsubscribeFromStateChanged(this.OnStateChanged);

            base.Dispose();
        }

        /// <summary>
        /// Hides the layout and duplicate-panel entries before the base builds the menu; either
        /// item may be null, in which case it is skipped.
        /// </summary>
        protected override void ShowContextMenu(NativeContextMenu contextMenu)
        {
            if (this.LayoutItem != null)
                this.LayoutItem.Visible = false;

            if (this.DuplicatePanelItem != null)
                this.DuplicatePanelItem.Visible = false;

            base.ShowContextMenu(contextMenu);
        }

        private void OnStartButtonClick(object sender, EventArgs e)
        {
            try
            {
                // CheckLicences carries Conditional attributes, so this call exists only in builds
                // defining one of its symbols; elsewhere nothing can throw here and control goes
                // straight to parameter validation.
                CheckLicences();
            }
            catch (Exception exc)
            {
                // A licence failure is reported through the licence service with the exception
                // message, and Start is not attempted.
                Core.Instance.Licences.OnLicenceCheckError(exc.Message, string.Empty);

                return;
            }

            // IsValidParameters returns the reason in error, which is shown as an additional line
            // under the generic invalid-parameters message.
            if (simulationControlsApi.IsValidParameters(out var error))
            {
                simulationControlsApi.Start();
            }
            else
            {
                Application.Instance.Notifications.ShowMessageBox(
                    new MessageBoxParameters
                    {
                        Buttons = MessageBoxButton.OK,
                        Message = StringTable.InvalidParametersMessage(),
                        AdditionalErrorStrings = new List<string> { error },
                    }, this.ID);
            }
        }

        private void OnRestartButtonClick(object sender, EventArgs e)
        {
            // Asks for confirmation first; only a Yes result starts Restart, in a separate task so
            // the callback returns at once, and any other result does nothing.
            Application.Instance.Notifications.ShowMessageBox(
                new MessageBoxParameters
                {
                    Buttons = MessageBoxButton.YesNo,
                    Message = loc._(StringTable.RestartConfirmation(), null, StringTable.LocalizationGroup()),
                    Callback = x =>
                    {
                        if (x == MessageBoxResult.Yes)
                        {
                            Task.Factory.StartNew(() => simulationControlsApi.Restart());
                        }
                    }
                }, this.ID);
        }

        /// <summary>
        /// Every API state change redraws button and sub-panel visibility through UpdateState.
        /// </summary>
        private void OnStateChanged()
        {
            this.UpdateState();
        }

        /// <summary>
        /// Moving the slider always sets a non-Max speed from its step, so touching the slider also
        /// leaves Max mode.
        /// </summary>
        private void OnSpeedSliderValueChanged(ViewController viewController)
        {
            if (simulationControlsApi != null)
            {
                simulationControlsApi.CurrentHistoryPlayerSpeed = StepToSpeed(this.speedSlider.CurrentStep);
            }

            this.UpdateSpeedButtons();
        }

        /// <summary>
        /// Max is set directly without moving the slider, so the slider keeps the last normal step
        /// for the normal-speed button to return to.
        /// </summary>
        private void OnMaxSpeedButtonClick(object sender, EventArgs e)
        {
            simulationControlsApi.CurrentHistoryPlayerSpeed = new SetHistoryPlayerSpeedRequest { HistoryPlayerSpeed = HistoryPlayerSpeed.Max };
            this.UpdateSpeedButtons();
        }

        private void OnNormalSpeedButtonClick(object sender, EventArgs e)
        {
            // Returns from Max to the speed of the slider's current step, as remembered by the
            // slider.
            simulationControlsApi.CurrentHistoryPlayerSpeed = StepToSpeed(this.speedSlider.CurrentStep);
            this.UpdateSpeedButtons();
        }

        private void OnStopButtonClick(object sender, EventArgs e)
        {
            simulationControlsApi.Stop();
        }

        /// <summary>
        /// Enables Stop and the speed buttons only while Working, then switches sub-panels and the
        /// Start and Restart buttons by state.
        /// </summary>
        private void UpdateState()
        {
            var state = simulationControlsApi.State;

            // UpdateSpeedButtons on the next line sets the same value again.
            this.stopButton.Enabled = state == State.Working;

            this.UpdateSpeedButtons();

            // Only Disconnected and the waiting, ready and error states change visibility; other
            // states, Working among them, keep whatever the last handled state set.
            switch (state)
            {
                // Disconnected shows the connection setup panel with Start and hides the connected
                // entry and Restart.
                case State.Disconnected:
                    this.connectingPanelEntry.Visible = false;
                    this.connectingPanel.Visible = true;
                    this.startButton.Visible = true;
                    this.restartButton.Visible = false;
                    break;
                // Once past Disconnected, the entry panel and Restart replace the setup panel and
                // Start; connectingPanel is repopulated even though it is hidden.
                case State.Waiting:
                case State.ReadyToSubscribe:
                case State.Error:
                    this.connectingPanelEntry.Visible = true;
                    this.connectingPanel.Visible = false;
                    this.connectingPanel.Populate();
                    this.startButton.Visible = false;
                    this.restartButton.Visible = true;
                    break;
            }
        }

        /// <summary>
        /// At Max speed, the normal-speed button is shown in place of the max-speed one. Stop is
        /// enabled only while working, at any speed, as UpdateState sets it just before calling it.
        /// </summary>
        private void UpdateSpeedButtons()
        {
            if (simulationControlsApi.CurrentHistoryPlayerSpeed.HistoryPlayerSpeed == HistoryPlayerSpeed.Max)
            {
                this.maxSpeedButton.Visible = false;
                this.normalSpeedButton.Visible = true;
                this.normalSpeedButton.Enabled = simulationControlsApi.State == State.Working;
                this.stopButton.Enabled = simulationControlsApi.State == State.Working;
            }
            else
            {
                this.maxSpeedButton.Visible = true;
                this.normalSpeedButton.Visible = false;
                this.maxSpeedButton.Enabled = simulationControlsApi.State == State.Working;
                this.stopButton.Enabled = simulationControlsApi.State == State.Working;
            }
        }

        /// <summary>
        /// Picks the theme color by severity, with danger and warning mapped to their own colors
        /// and anything else to primary text color.
        /// </summary>
        private void SetInfoMessage(string message, SeverityType severityType = SeverityType.Normal)
        {
            Color color;

            switch (severityType)
            {
                case SeverityType.Danger:
                    color = Application.Instance.Themes.SelectedTheme.DangerColor;
                    break;
                case SeverityType.Warning:
                    color = Application.Instance.Themes.SelectedTheme.WarningColor;
                    break;
                default:
                    color = Application.Instance.Themes.SelectedTheme.PrimaryTextColor;
                    break;
            }

            this.Window.Browser.UpdateHtml(StringTable.InfoLabelId(), HtmlAction.SetInnerHtml, message);
            // The color goes in as a CSS override built from the R, G and B components as decimal
            // numbers, for example 255, 128 and 0, between the prefix, separator and suffix
            // strings.
            this.Window.Browser.UpdateHtml(StringTable.InfoLabelId(), HtmlAction.SetCssOverride, StringTable.ColorCssPrefix() + color.R + StringTable.ColorCssSeparator() + color.G + StringTable.ColorCssSeparator() + color.B + StringTable.ColorCssSuffix());
        }

        /// <summary>
        /// Throws when the licence does not cover the replay's symbols. Holding any of the four
        /// rule items passes outright. Otherwise it counts Fake-state symbols that neither the
        /// primary nor the secondary rule allows: without the extended rule any such symbol fails,
        /// while with it one is tolerated. For example, a count of 1 passes with the extended rule
        /// and throws without it, and a count of 2 throws either way.
        /// </summary>
        [Conditional("mitano_licences")]
        [Conditional("partner_one_licences")]
        [Conditional("ralnelor_licences")]
        [Conditional("mitano_br_licences")]
        [Conditional("talritro_licences")]
        [Conditional("garmerix_licences")]
        [Conditional("mirero_licences")]
        [Conditional("partner_two_licences")]
        [Conditional("partner_three_licenses")]
        [Conditional("partner_four_licences")]
        [Conditional("mitano_de_licences")]
        [Conditional("partner_five_licences")]
        [Conditional("partner_six_licences")]
        private static void CheckLicences()
        {
            if (Core.Instance.Licences.GetLicenceRuleItem(StringTable.PrimaryLicenceRule()) == null && Core.Instance.Licences.GetLicenceRuleItem(StringTable.SecondaryLicenceRule()) == null && Core.Instance.Licences.GetLicenceRuleItem(StringTable.ThirdLicenceRule()) == null && Core.Instance.Licences.GetLicenceRuleItem(StringTable.FourthLicenceRule()) == null)
            {
                // Both Where filters must pass, so a symbol allowed under either rule is not
                // counted.
                var restrictedSymbolsCount = simulationControlsApi.SymbolItems.Where(x => x.Symbol.State == BusinessObjectState.Fake).Where(x => Core.Instance.RulesManager.IsAllowed(StringTable.PrimaryLicenceRule(), x.Symbol).Status != TradingOperationStatus.Allowed && Core.Instance.RulesManager.IsAllowed(StringTable.SecondaryLicenceRule(), x.Symbol).Status != TradingOperationStatus.Allowed).Count();

                if (Core.Instance.Licences.GetLicenceRuleItem(StringTable.ExtendedLicenceRule()) == null)
                {
                    if (restrictedSymbolsCount > 0)
                    {
                        throw new Exception(StringTable.LicenceErrorMessage());
                    }
                }
                else
                {
                    if (restrictedSymbolsCount > 1)
                    {
                        throw new Exception(StringTable.LicenceErrorMessage());
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as CheckLicences with a narrower bypass: only the primary or fourth rule
        /// item skips the count, and a Fake symbol is counted when the primary rule alone disallows
        /// it. Calls are kept only when its single build symbol is defined.
        /// </summary>
        [Conditional("garmerix_licences")]
        private static void CheckPartnerLicences()
        {
            if (Core.Instance.Licences.GetLicenceRuleItem(StringTable.PrimaryLicenceRule()) != null || Core.Instance.Licences.GetLicenceRuleItem(StringTable.FourthLicenceRule()) != null)
            {
                return;
            }

            var restrictedSymbolsCount = simulationControlsApi.SymbolItems.Where(x => x.Symbol.State == BusinessObjectState.Fake).Where(x => Core.Instance.RulesManager.IsAllowed(StringTable.PrimaryLicenceRule(), x.Symbol).Status != TradingOperationStatus.Allowed).Count();

            if (Core.Instance.Licences.GetLicenceRuleItem(StringTable.ExtendedLicenceRule()) == null)
            {
                if (restrictedSymbolsCount > 0)
                {
                    throw new Exception(StringTable.LicenceErrorMessage());
                }
            }
            else
            {
                if (restrictedSymbolsCount > 1)
                {
                    throw new Exception(StringTable.LicenceErrorMessage());
                }
            }
        }

        [Conditional("mitano_in_licences")]
        private static void CheckRegionLicences()
        {
            if (Core.Instance.Licences.GetLicenceRuleItem(StringTable.SecondaryLicenceRule()) != null || Core.Instance.Licences.GetLicenceRuleItem(StringTable.PrimaryLicenceRule()) != null)
            {
                return;
            }

            throw new Exception(StringTable.LicenceErrorMessage());
        }

        /// <summary>
        /// Inverse of StepToSpeed. Lusion_Speed with DelayFrequency 1 picks steps 0 to 4 by exact
        /// delay (500, 300, 150, 50 and 10 ms), frequencies 10, 50, 100, 500 and 1000 give steps 5
        /// to 9, and Lusion_Speed_with_delay gives 10. Anything unmatched, including Max, falls
        /// back to 0.
        /// </summary>
        private static ulong SpeedToStep(SetHistoryPlayerSpeedRequest speed)
        {
            switch (speed.HistoryPlayerSpeed)
            {
                case HistoryPlayerSpeed.Lusion_Speed:
                    switch (speed.DelayFrequency)
                    {
                        case 1:
                            {
                                // Matching is exact on the double value; for example, a 100 ms
                                // delay matches no case and gives step 0, the slowest, rather than
                                // a nearby step.
                                switch (speed.Delay.TotalMilliseconds)
                                {
                                    case 500d:
                                        {
                                            return 0;
                                        }
                                    case 300d:
                                        {
                                            return 1;
                                        }
                                    case 150d:
                                        {
                                            return 2;
                                        }
                                    case 50d:
                                        {
                                            return 3;
                                        }
                                    case 10d:
                                        {
                                            return 4;
                                        }
                                    default:
                                        {
                                            return 0;
                                        }
                                }
                            }
                        // For frequencies above 1 the delay is not checked; StepToSpeed always
                        // pairs these frequencies with 10 ms.
                        case 10:
                            {
                                return 5;
                            }
                        case 50:
                            {
                                return 6;
                            }
                        case 100:
                            {
                                return 7;
                            }
                        case 500:
                            {
                                return 8;
                            }
                        case 1000:
                            {
                                return 9;
                            }
                        default:
                            {
                                return 0;
                            }
                    }
                case HistoryPlayerSpeed.Lusion_Speed_with_delay:
                    {
                        return 10;
                    }
                default:
                    {
                        return 0;
                    }
            }
        }

        /// <summary>
        /// Steps 0 to 4 shorten the delay from 500 to 10 ms without setting DelayFrequency, steps 5
        /// to 9 keep 10 ms and raise DelayFrequency from 10 to 1000, and any step above 9 selects
        /// Lusion_Speed_with_delay with no delay set. For example, step 6 gives 10 ms at frequency
        /// 50, which SpeedToStep maps back to 6. Steps 0 to 4 map back only when the request's
        /// default DelayFrequency equals 1.
        /// </summary>
        private static SetHistoryPlayerSpeedRequest StepToSpeed(ulong step)
        {
            switch (step)
            {
                case 0:
                    {
                        return new SetHistoryPlayerSpeedRequest { HistoryPlayerSpeed = HistoryPlayerSpeed.Lusion_Speed, Delay = TimeSpan.FromMilliseconds(500) };
                    }
                case 1:
                    {
                        return new SetHistoryPlayerSpeedRequest { HistoryPlayerSpeed = HistoryPlayerSpeed.Lusion_Speed, Delay = TimeSpan.FromMilliseconds(300) };
                    }
                case 2:
                    {
                        return new SetHistoryPlayerSpeedRequest { HistoryPlayerSpeed = HistoryPlayerSpeed.Lusion_Speed, Delay = TimeSpan.FromMilliseconds(150) };
                    }
                case 3:
                    {
                        return new SetHistoryPlayerSpeedRequest { HistoryPlayerSpeed = HistoryPlayerSpeed.Lusion_Speed, Delay = TimeSpan.FromMilliseconds(50) };
                    }
                case 4:
                    {
                        return new SetHistoryPlayerSpeedRequest { HistoryPlayerSpeed = HistoryPlayerSpeed.Lusion_Speed, Delay = TimeSpan.FromMilliseconds(10) };
                    }
                case 5:
                    {
                        return new SetHistoryPlayerSpeedRequest { HistoryPlayerSpeed = HistoryPlayerSpeed.Lusion_Speed, Delay = TimeSpan.FromMilliseconds(10), DelayFrequency = 10 };
                    }
                case 6:
                    {
                        return new SetHistoryPlayerSpeedRequest { HistoryPlayerSpeed = HistoryPlayerSpeed.Lusion_Speed, Delay = TimeSpan.FromMilliseconds(10), DelayFrequency = 50 };
                    }
                case 7:
                    {
                        return new SetHistoryPlayerSpeedRequest { HistoryPlayerSpeed = HistoryPlayerSpeed.Lusion_Speed, Delay = TimeSpan.FromMilliseconds(10), DelayFrequency = 100 };
                    }
                case 8:
                    {
                        return new SetHistoryPlayerSpeedRequest { HistoryPlayerSpeed = HistoryPlayerSpeed.Lusion_Speed, Delay = TimeSpan.FromMilliseconds(10), DelayFrequency = 500 };
                    }
                case 9:
                    {
                        return new SetHistoryPlayerSpeedRequest { HistoryPlayerSpeed = HistoryPlayerSpeed.Lusion_Speed, Delay = TimeSpan.FromMilliseconds(10), DelayFrequency = 1000 };
                    }
                // Any step above 9 lands here, whatever its size.
                default:
                    {
                        return new SetHistoryPlayerSpeedRequest { HistoryPlayerSpeed = HistoryPlayerSpeed.Lusion_Speed_with_delay };
                    }
            }
        }
    }
}
