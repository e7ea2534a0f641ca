/*
 * Drives four status bar elements for updates, positions, orders and algo activity, setting or
 * clearing a marker class on each during Refresh. Refresh only does work on every sixth call and
 * caches the four booleans it computes. The click handlers read these cached flags, so a click
 * does nothing until a Refresh pass has seen its condition true. The handlers are registered once
 * in OnInitialize and send open-plugin or activate-plugin commands to the application.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Modules;
using TradingPlatform.PresentationLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using Application = TradingPlatform.PresentationLayer.Plugins.Application;

namespace ControlCenter
{
    internal sealed class StatusBarController : ViewController
    {
        private const string AlgoElementId = "statusbar_algo";
        private const string OrdersElementId = "statusbar_orders";
        private const string PositionsElementId = "statusbar_positions";
        private const string UpdateElementId = "statusbar_update";
        /// <summary>
        /// Written by Refresh and read by the click handlers; all four stay false until the first
        /// full Refresh pass.
        /// </summary>
        private bool isUpdateAvailable;
        private bool hasPositions;
        private bool hasOrders;
        private bool isAlgoActive;
        /// <summary>
        /// Counts Refresh calls; the work runs when the count reaches 6 and the count then resets,
        /// so only every sixth call touches the HTML.
        /// </summary>
        private int refreshCounter;

        public StatusBarController(IHtmlBindable bindable) : base(bindable, string.Empty)
        {
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            base.BindedObject.AddEventHandler(a.n.쓢쓜(), a.n.쓂(), OnUpdateClick, true, a.n.쒫());
            base.BindedObject.AddEventHandler(a.n.쓢쒻(), a.n.쓂(), OnPositionsClick, true, a.n.쒫());
            base.BindedObject.AddEventHandler(a.n.쓢쒗(), a.n.쓂(), OnOrdersClick, true, a.n.쒫());
            base.BindedObject.AddEventHandler(a.n.쓢쒳(), a.n.쓂(), OnAlgoClick, true, a.n.쒫());
        }

        public void Refresh()
        {
            refreshCounter++;
            // Calls 1 through 5 return here; call 6 resets the counter to 0 and refreshes, so call
            // 12 is the next one to refresh.
            if (refreshCounter < 6)
            {
                return;
            }
            refreshCounter = 0;
            try
            {
                // The assignment inside the condition stores the flag for OnUpdateClick and
                // branches on it in one step.
                if (isUpdateAvailable = Application.Instance.UpdatesManager.State == VersionManagerState.Available)
                {
                    base.BindedObject.UpdateHtml(a.n.쓢쓜(), HtmlAction.AddClass, a.n.쓢쒌());
                }
                else
                {
                    base.BindedObject.UpdateHtml(a.n.쓢쓜(), HtmlAction.RemoveClass, a.n.쓢쒌());
                }
                if (hasPositions = (Core.Instance.Positions.Length != 0))
                {
                    base.BindedObject.UpdateHtml(a.n.쓢쒻(), HtmlAction.AddClass, a.n.쓢쒌());
                }
                else
                {
                    base.BindedObject.UpdateHtml(a.n.쓢쒻(), HtmlAction.RemoveClass, a.n.쓢쒌());
                }
                if (hasOrders = (Core.Instance.Orders.Length != 0))
                {
                    base.BindedObject.UpdateHtml(a.n.쓢쒗(), HtmlAction.AddClass, a.n.쓢쒌());
                }
                else
                {
                    base.BindedObject.UpdateHtml(a.n.쓢쒗(), HtmlAction.RemoveClass, a.n.쓢쒌());
                }
                bool algoActive;
                // Algo counts as active when any workspace plugin reports active algo logic, any
                // order placing strategy is Working, or any strategy is Working or Stopping. The
                // first two are checked before the strategy list.
                if (!GetActiveAlgoPlugins().Any() && !Core.Instance.OrderPlacingStrategies.Created.Any(strategy => strategy.State == OrderPlacingStrategyState.Working))
                {
                    algoActive = Core.Instance.Strategies.Created.Any(strategy => strategy.State == StrategyState.Working || strategy.State == StrategyState.Stopping);
                }
                else
                {
                    algoActive = true;
                }

                isAlgoActive = algoActive;

                if (algoActive)
                {
                    base.BindedObject.UpdateHtml(a.n.쓢쒳(), HtmlAction.AddClass, a.n.쓢쒌());
                }
                else
                {
                    base.BindedObject.UpdateHtml(a.n.쓢쒳(), HtmlAction.RemoveClass, a.n.쓢쒌());
                }
            }
            catch (Exception ex)
            {
                // A failure is logged and the remaining indicators in this pass are skipped; flags
                // already assigned keep their new values.
                Core.Instance.Loggers.Log(ex, null, LoggingLevel.Error, null);
            }
        }

        private IEnumerable<Plugin> GetActiveAlgoPlugins()
        {
            // Flattens the plugins of all workspaces and keeps the Plugin instances whose
            // ContainsActiveAlgoLogic returns true. The query is lazy, so each caller re-evaluates
            // it against the current workspaces.
            return Application.Instance.Workspaces.SelectMany(workspace => workspace.Plugins).Select(plugin => plugin as Plugin).Where(plugin => plugin != null && plugin.ContainsActiveAlgoLogic());
        }

        private void OnUpdateClick(string elementId, object args)
        {
            if (isUpdateAvailable)
            {
                Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
                {
                    Name = a.n.쒵(),
                    Marker = a.n.쒄()
                });
            }
        }

        private void OnPositionsClick(string elementId, object args)
        {
            if (hasPositions)
            {
                Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
                {
                    Name = a.n.쓢쒴(),
                    Marker = a.n.쓢쒸()
                });
            }
        }

        private void OnOrdersClick(string elementId, object args)
        {
            if (hasOrders)
            {
                Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
                {
                    Name = a.n.쓢쒋(),
                    Marker = a.n.쓢쒸()
                });
            }
        }

        private void OnAlgoClick(string elementId, object args)
        {
            // Relies on the flag from the last Refresh; the checks below run against current
            // state, so if that state changed since then no command may be sent.
            if (!isAlgoActive)
            {
                return;
            }
            // Precedence mirrors Refresh: an active plugin is brought forward first, otherwise a
            // plugin is opened for working order placing strategies, then for working or stopping
            // strategies.
            Plugin plugin = GetActiveAlgoPlugins().FirstOrDefault();
            if (plugin != null)
            {
                Application.Instance.SendCommand(new ApplicationCommandActivatePlugin
                {
                    Plugin = plugin
                });
            }
            else if (Core.Instance.OrderPlacingStrategies.Created.Any(strategy => strategy.State == OrderPlacingStrategyState.Working))
            {
                Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
                {
                    Name = a.n.쓢쒆()
                });
            }
            else if (Core.Instance.Strategies.Created.Any(strategy => strategy.State == StrategyState.Working || strategy.State == StrategyState.Stopping))
            {
                Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
                {
                    Name = a.n.쓢쒱()
                });
            }
        }
    }
}
