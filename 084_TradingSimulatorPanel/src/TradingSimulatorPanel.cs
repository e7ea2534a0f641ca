/*
 * Hosts the simulator panel as a platform plugin, wiring HTML-bound buttons and labels to one
 * SimulationService that every panel instance shares through a static field. Initialize subscribes
 * to the service's state and symbol events and builds the view controllers. Populate and the
 * symbol events then keep a dictionary of per-symbol rows in step with the service's symbol items.
 * State changes and language changes both end in UpdateState, which restyles the state label and
 * sets which buttons are shown and enabled. Panel settings are the service's settings plus a
 * hidden entry holding the state, so the state is saved and restored with them.
 */
using SimulationEnvironmentControls.Models;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingSimulatorPanel.Controllers;
using TradingSimulatorPanel.Models;
using TradingSimulatorPanel.Services;

namespace TradingSimulatorPanel
{
    public sealed class TradingSimulatorPanel : Plugin
    {
        /// <summary>
        /// Created once in the static constructor, so all panels and the static GeneralSettings
        /// property read and write the same service and the same state.
        /// </summary>
        private static readonly SimulationService simulationService;

        private ButtonViewController startButton;
        private ButtonViewController stopButton;
        private ButtonViewController settingsButton;
        private ButtonViewController addAccountButton;
        private LabelViewController errorReasonLabel;
        private SessionStateViewController sessionStateLabel;
        /// <summary>
        /// Maps a symbol item's UniqueId to its on-screen row; Populate, AddSymbolRow and
        /// RemoveSymbolRow are the only code that changes it.
        /// </summary>
        private readonly Dictionary<string, SymbolRowViewController> symbolRows;

        public static PluginInfo GetInfo()
        {
            // Window options start from the platform's panel preset, then allow dropping and hide
            // the full-screen button.
            var windowParameters = NativeWindowParameters.Panel;
            windowParameters.AllowDrop = true;
            windowParameters.AllowFullScreenButton = false;

            return new PluginInfo()
            {
                Name = HtmPage.Id,
                Title = loc.key(HtmPage.Title),
                Group = PluginGroup.Utility,
                ShortName = HtmPage.ShortName,
                SortIndex = 50,
                WindowParameters = windowParameters,
                HelpURL = HtmPage.LinkToWiki,
                CustomProperties = new Dictionary<string, object>
                {
                    { "WindowResizingState", true },
                }
            };
        }

        /// <summary>
        /// Settings round-trip: the getter appends a never-visible integer entry holding the
        /// current state, and the setter applies the settings and then reads that entry back to
        /// restore the state.
        /// </summary>
        public static IList<SettingItem> GeneralSettings
        {
            get
            {
                IList<SettingItem> list = new List<SettingItem>();

                // Failures are logged, not thrown; the getter then returns whatever items were
                // added before the exception, possibly an empty list.
                try
                {
                    list.AddRange(simulationService.Settings);
                    list.Add(new SettingItemInteger(HtmPage.SettingsStateKey, (int)simulationService.State)
                    {
                        VisibilityMode = VisibilityMode.NeverVisible
                    });
                }
                catch (Exception ex)
                {
                    Core.Instance.Loggers.Log(ex);
                }

                return list;
            }

            set
            {
                try
                {
                    simulationService.Settings = value;
                    // Without the state entry the state is left as it is; the value is unboxed
                    // straight to int, so a boxed value of any other type throws and is logged by
                    // the catch below.
                    if (value.TryGetItemByName(HtmPage.SettingsStateKey, out var item))
                    {
                        // The stored integer maps back to the enum member with that value, e.g. a
                        // saved 2 restores the member whose value is 2.
                        var state = (SimulationState)(int)item.Value;
                        simulationService.RestoreState(state);
                    }
                }
                catch (Exception ex)
                {
                    Core.Instance.Loggers.Log(ex);
                }
            }
        }

        public override Size DefaultSize => new Size(UnitSize.Width, UnitSize.Height);

        public TradingSimulatorPanel()
            : base()
        {
            this.AllowCustomTitle = false;
            this.symbolRows = new Dictionary<string, SymbolRowViewController>();
        }

        static TradingSimulatorPanel()
        {
            simulationService = new SimulationService();
        }

        public override void Initialize()
        {
            base.Initialize();

            // These handlers sit on the shared static service, so they keep firing for this panel
            // until Dispose removes them.
            simulationService.SubscribeStateChanged(OnServiceStateChanged);
            simulationService.SubscribeSymbolAdded(OnServiceSymbolAdded);
            simulationService.SubscribeSymbolRemoved(OnServiceSymbolRemoved);

            sessionStateLabel = new SessionStateViewController(Window.Browser);
            sessionStateLabel.Initialize();

            errorReasonLabel = new LabelViewController(Window.Browser, HtmPage.ErrorReasonId);
            errorReasonLabel.Initialize();

            addAccountButton = new ButtonViewController(Window.Browser, HtmPage.AccountAddButtonId);
            addAccountButton.Initialize();
            addAccountButton.Click += OnAddAccountButtonClick;

            settingsButton = new ButtonViewController(Window.Browser, HtmPage.SessionEndButtonId);
            settingsButton.Initialize();
            settingsButton.Click += OnSettingsButtonClick;

            startButton = new ButtonViewController(Window.Browser, HtmPage.SessionStartButtonId);
            startButton.Initialize();
            startButton.Click += OnStartButtonClick;

            stopButton = new ButtonViewController(Window.Browser, HtmPage.StopButtonId);
            stopButton.Initialize();
            stopButton.Click += OnStopButtonClick;

            // Localize runs last because it writes text and tooltips into every controller created
            // above and then calls UpdateState.
            Localize();
        }

        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);

            startButton.Populate();
            stopButton.Populate();

            // Rows whose UniqueId no longer appears among the service's symbol items are dropped
            // first, e.g. with rows for A and B and items B and C, A's row goes here and C gets a
            // row in the loop below.
            foreach (var uniqueId in symbolRows.Keys.Except(simulationService.SymbolItems.Select(item => item.UniqueId)))
            {
                RemoveSymbolRow(uniqueId);
            }

            foreach (var n in simulationService.SymbolItems)
            {
                // The ContainsKey check keeps AddSymbolRow from being handed an id that already
                // has a row.
                if (!symbolRows.ContainsKey(n.UniqueId))
                {
                    AddSymbolRow(n);
                }
            }

            // The state is refreshed after the rows so buttons and label match the service as it
            // stands now.
            UpdateState();
        }

        public override void Localize()
        {
            base.Localize();

            UpdateTitle();

            sessionStateLabel.Tooltip = loc._("SIMULATION_tooltip_session_state", null, "BOT_GIS_HEALTH_TOOLTIP");
            errorReasonLabel.Text = loc._("SIMULATION_status_first_start", null, "BOT_GIS_HEALTH_TOOLTIP");
            addAccountButton.Tooltip = loc._("SIMULATION_tooltip_account_add", null, "BOT_GIS_HEALTH_TOOLTIP");

            foreach (var row in symbolRows.Values)
            {
                row.Localize();
            }

            settingsButton.Tooltip = loc._("SIMULATION_tooltip_session_start", null, "BOT_GIS_HEALTH_TOOLTIP");
            startButton.Text = loc._("SIMULATION_button_session_start", null, "BOT_GIS_HEALTH_TOOLTIP");
            stopButton.Text = loc._("SIMULATION_button_session_end", null, "BOT_GIS_HEALTH_TOOLTIP");

            // UpdateState sets label text from loc for some states, so it reruns after every
            // language change.
            UpdateState();
        }

        public override void Dispose()
        {
            // The service is static, so without unsubscribing it would keep calling this panel's
            // handlers after disposal.
            simulationService.UnsubscribeStateChanged(OnServiceStateChanged);
            simulationService.UnsubscribeSymbolAdded(OnServiceSymbolAdded);
            simulationService.UnsubscribeSymbolRemoved(OnServiceSymbolRemoved);

            startButton.Click -= OnStartButtonClick;
            startButton.Dispose();

            stopButton.Click -= OnStopButtonClick;
            stopButton.Dispose();

            base.Dispose();
        }

        public override ConnectionDependency GetConnectionStateDependency()
        {
            // The panel runs whatever state any connection is in.
            return ConnectionDependency.NoDependency;
        }

        /// <summary>
        /// Maps the service state onto the panel: Initial and Starting show the start button with
        /// settings and account adding enabled, while ExpireAccount, ExpireSession and Stopping
        /// show the stop button instead and disable settings and account adding.
        /// </summary>
        private void UpdateState()
        {
            // Assigning State on the label also swaps its CSS classes.
            sessionStateLabel.State = simulationService.State;

            switch (simulationService.State)
            {
                case SimulationState.Initial:
                    {
                        // In Initial the start button is shown but disabled, unlike Starting where
                        // it is shown and enabled.
                        startButton.Enabled = false;
                        startButton.Visible = true;
                        stopButton.Visible = false;
                        settingsButton.Enabled = true;
                        addAccountButton.Enabled = true;
                        sessionStateLabel.Text = simulationService.LastError;
                        break;
                    }
                case SimulationState.ExpireAccount:
                    {
                        startButton.Enabled = true;
                        startButton.Visible = false;
                        stopButton.Visible = true;
                        settingsButton.Enabled = false;
                        addAccountButton.Enabled = false;
                        // Initial and ExpireAccount show the service's LastError; the other listed
                        // states show a localized status message.
                        sessionStateLabel.Text = simulationService.LastError;
                        break;
                    }
                case SimulationState.Starting:
                    {
                        startButton.Enabled = true;
                        startButton.Visible = true;
                        stopButton.Visible = false;
                        settingsButton.Enabled = true;
                        addAccountButton.Enabled = true;
                        sessionStateLabel.Text = loc._("SIMULATION_status_session_started", null, "BOT_GIS_HEALTH_TOOLTIP");
                        break;
                    }
                case SimulationState.ExpireSession:
                    {
                        startButton.Enabled = true;
                        startButton.Visible = false;
                        stopButton.Visible = true;
                        settingsButton.Enabled = false;
                        addAccountButton.Enabled = false;
                        sessionStateLabel.Text = loc._("SIMULATION_status_session_expired_login", null, "BOT_GIS_HEALTH_TOOLTIP");
                        break;
                    }
                case SimulationState.Stopping:
                    {
                        startButton.Enabled = true;
                        startButton.Visible = false;
                        stopButton.Visible = true;
                        settingsButton.Enabled = false;
                        addAccountButton.Enabled = false;
                        sessionStateLabel.Text = loc._("SIMULATION_status_unexpected", null, "BOT_GIS_HEALTH_TOOLTIP");
                        break;
                    }
            }
        }

        private void AddSymbolRow(SymbolItem symbolItem)
        {
            // Each row is placed in the account-list element and gets the shared service so it can
            // act on its own symbol item.
            var row = new SymbolRowViewController(Window.Browser, HtmPage.AccountListId, symbolItem, simulationService);
            row.Initialize();
            row.Populate();
            row.Localize();

            // Dictionary.Add throws if this UniqueId already has a row, so callers must pass an
            // item that is not yet shown.
            symbolRows.Add(symbolItem.UniqueId, row);
            // A newly added row is scrolled into view.
            row.ScrollIntoView();
        }

        private void OnAddAccountButtonClick(object sender, EventArgs e)
        {
            simulationService.AddAccount();
        }

        private void OnSettingsButtonClick(object sender, EventArgs e)
        {
            ShowPanelSettings(HtmPage.SettingsTitle, null);
        }

        private void OnStartButtonClick(object sender, EventArgs e)
        {
            if (!CanStart())
            {
                return;
            }

            // Start is queued on a task so a long start does not hold up the click handler; Stop,
            // by contrast, runs directly on the calling thread.
            Task.Factory.StartNew(simulationService.Start);
        }

        private void OnStopButtonClick(object sender, EventArgs e)
        {
            simulationService.Stop();
        }

        private void OnServiceStateChanged()
        {
            UpdateState();
        }

        private void OnServiceSymbolAdded(SymbolItem symbolItem)
        {
            AddSymbolRow(symbolItem);
        }

        private void OnServiceSymbolRemoved(SymbolItem symbolItem)
        {
            RemoveSymbolRow(symbolItem.UniqueId);
        }

        private void RemoveSymbolRow(string uniqueId)
        {
            SymbolRowViewController row;
            // An id with no row is ignored, so repeated or unknown removals do nothing.
            if (!symbolRows.TryGetValue(uniqueId, out row))
            {
                return;
            }

            // The entry leaves the dictionary before the row removes itself from the page.
            _ = symbolRows.Remove(uniqueId);
            row.Remove();
        }

        private bool CanStart()
        {
            _ = simulationService.SymbolItems
                .Select(item => item.Symbol)
                .Distinct()
                .Where(symbol => symbol is not null)
                .Where(symbol => symbol.State == BusinessObjectState.Fully)
                .Where(symbol => symbol.Connection.VendorName != BriraRixGlobal.BrokerNamesMap.OFFLINE_NAME)
                .Where(symbol => Core.Instance.RulesManager.IsAllowed(TradingOperation.Buy, symbol).Status != TradingOperationStatus.Disallowed &&
                    Core.Instance.RulesManager.IsAllowed(TradingOperation.Sell, symbol).Status != TradingOperationStatus.Disallowed)
                .Count();

            return true;
        }
    }
}
