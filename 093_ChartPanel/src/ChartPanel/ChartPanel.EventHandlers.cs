/*
 * Reacts to timer ticks, toolbar clicks, context-menu openings and trading-status changes for the
 * chart panel by forwarding them to the chart's controller, model, renderers and command
 * processor. OnAsyncTimer drives the periodic work: it advances the chart, flips the
 * strikesWarningBlink flag and requests each sidebar plugin that has a pending restore ID. That
 * flag is the state shared with WarnEmptyOptionStrikes, which uses it to alternate the
 * event-trading button's glyph color. The three trading-status handlers all funnel into
 * Core_TradingStatusChanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking;
using TradingPlatform.PresentationLayer.Plugins.Services.SymbolsMapping;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.LadderView;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;
using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General;
using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General.View;
using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Trading;

namespace ChartPanel
{
    /// <summary>
    /// Represents the main chart panel plugin implementation.
    /// </summary>
    /// <remarks>
    /// This class implements a comprehensive charting plugin with support for:
    /// - Indicators, aggregations, and drawing tools
    /// - Real-time trading capabilities
    /// - Volume analysis features
    /// - Symbol linking and mapping
    /// - Custom toolbar controls
    /// </remarks>
    public partial class ChartPanel : Plugin,
        IGetOrderParameters,
        IIndicatorSupportedPlugin,
        IAggregationSupportedPlugin,
        IDrawingToolSupportedPlugin,
        ISymbolsMappingDependency,
        ILinkable,
        ILinkingArgumentProvider,
        ILinkingArgumentHandler,
        ISupportGlobalRefreshAndReloadHistory
    {
        /// <summary>
        /// Handles asynchronous timer operations.
        /// </summary>
        /// <remarks>
        /// - Updates chart state
        /// - Manages visibility settings
        /// - Handles strike availability display
        /// - Updates volume analysis if available
        /// - Restores plugin states when needed
        /// </remarks>
        public override void OnAsyncTimer()
        {
            // The base tick runs first, then the chart's TickAsync, before any panel-level state
            // is refreshed.
            base.OnAsyncTimer();
            this.chart?.TickAsync();

            this.sidebarManager?.RefreshUndoRedoButtons();

            // The flag flips on every tick. While strikes are in the Ready state,
            // WarnEmptyOptionStrikes paints the warning color only on ticks where it is true, so
            // the glyph blinks.
            this.strikesWarningBlink = !this.strikesWarningBlink;

            // The button is repainted from the timer only in the Ready state. In the other states
            // it is updated by the event-trading click handler and the EnableEventTrading setter.
            if (this.chart != null
                && this.chart.EventTradingRenderer != null
                && this.chart.EventTradingRenderer.StrikesAvailabilityState == ChartEventTradingRendererStrikesAvailabilityState.Ready
            )
                this.WarnEmptyOptionStrikes();

            this.VolumeAnalisisBar?.Tick();

            this.RestoreSidebarVisibilitySetting();

            #region Restore State
            // Each of the three restore requests is sent on every tick for as long as its ID is
            // non-empty and the plugin state is past Restored. The callback receives the plugin
            // found for that ID.
            if (!String.IsNullOrEmpty(this.TimeSalesRestoreId) && this.PluginState > PluginState.Restored)
                Application.Instance.SendCommand(new ApplicationCommandGetPluginByID
                {
                    ID = this.TimeSalesRestoreId,
                    CallerPlugin = this,
                    CommandCallback = this.CreateTimeSales,
                });
            #endregion
            #region Power trades
            if (!String.IsNullOrEmpty(this.PowerTradesRestoreId) && this.PluginState > PluginState.Restored)
                Application.Instance.SendCommand(new ApplicationCommandGetPluginByID
                {
                    ID = this.PowerTradesRestoreId,
                    CallerPlugin = this,
                    CommandCallback = this.CreatePowerTrades,
                });
            #endregion

            #region Quick Order Entry
            if (!String.IsNullOrEmpty(this.RestoreOeId) && this.PluginState > PluginState.Restored)
                Application.Instance.SendCommand(new ApplicationCommandGetPluginByID
                {
                    ID = this.RestoreOeId,
                    CallerPlugin = this,
                    CommandCallback = this.CreateOrderEntry,
                });
            #endregion
            // The chart's own OnAsyncTimer runs last, after all panel-level updates for this tick.
            this.chart?.OnAsyncTimer();
        }

        /// <inheritdoc/>
        public void RefreshHistory()
        {
            // Passes false, whereas ReloadHistory passes true to the same RefreshChart call.
            this.chart?.RefreshChart(false);
        }

        /// <inheritdoc/>
        public void ReloadHistory()
        {
            this.chart?.RefreshChart(true);
        }

        /// <summary>
        /// Handles value changes in the symbol controller.
        /// </summary>
        protected void SymbolController_ValueChanged()
        {
            this.OnSymbolControllerValueChanged(this.symbolController.CurrentSymbol);
        }
        #region Event handlers
        private void SelectHistoryRangeButton_Click(ToolBarRendererBaseItem b)
        {
            this.Window.InvokeAsync(this.SelectHistoryRange);
        }

        /// <summary>
        /// Keeps SuspendRefreshChart set while the new range is applied. The finally block clears
        /// it even if SetRange throws, so the flag is never left on.
        /// </summary>
        private void Instance_HistoryAggregationRangeSelected(HistoryAggregation aggregation, DateTimeRange range)
        {
            try
            {
                this.chart.Controller.SuspendRefreshChart = true;
                this.chart.Model.SetRange(range);
            }
            finally
            {
                this.chart.Controller.SuspendRefreshChart = false;
            }

            // The aggregation is stored only after the range is applied. BGisDirty then marks the
            // toolbar so it is repainted with the new selection.
            this.CurrentHistoryAggregation = aggregation;
            this.topToolBarRenderer.BGisDirty();
        }

        private void HistoryNavigationItem_DateTimeRangeSelected() => this.SelectHistoryRange();

        private void styleController_OnSelectItemChanged()
        {
            // Falls back to Bars when nothing is selected or the selected value is not a
            // ChartDrawingType.
            ChartDrawingType chartDrawingType = ChartDrawingType.Bars;

            if (this.styleController.SelectedItem?.Value is ChartDrawingType v)
                chartDrawingType = v;

            // Returning early when the style already matches avoids executing a redundant
            // style-change command.
            if (chartDrawingType == this.chart.Model.ChartDrawingType)
                return;

            // The change goes through the command processor, and the buffer is redrawn afterwards
            // so the new style is shown.
            this.chart.CommandProcessor.ExecuteCommand(new ChangeStyleChartCommand(this.chart, chartDrawingType));
            this.chart.RedrawBuffer();
        }

        private void ActiveOrderExecutionButton_Click(ToolBarRendererBaseItem b)
        {
            // The toolbar button's checked state is kept in step with the toggled ShowOe value.
            this.ShowOe = !this.ShowOe;
            this.showQuickTradingToolbarButton.Checked = this.ShowOe;
        }

        private void newOrderButton_click(ToolBarRendererBaseItem b)
        {
            this.chart.CommandProcessor.ExecuteCommand(new MouseTradingChartCommand(this.chart));
        }

        private void EnableDisableKeyBoardTradingButton_Click(ToolBarRendererBaseItem b)
        {
            this.EnabledKeyBoardTrading = !this.EnabledKeyBoardTrading;
        }

        private void EventTradingButton_Click(ToolBarRendererBaseItem b)
        {
            // Toggles the renderer's visibility, then refreshes the button so its checked state
            // matches.
            this.chart.EventTradingRenderer.Visible = !this.chart.EventTradingRenderer.Visible;
            this.WarnEmptyOptionStrikes();
        }

        /// <summary>
        /// The setter stores the value, pushes it to the event-trading renderer and refreshes the
        /// button. The getter returns only the stored field.
        /// </summary>
        public bool EnableEventTrading
        {
            set
            {
                this.enableEventTrading = value;
                this.chart.EventTradingRenderer.Enabled = value;
                this.WarnEmptyOptionStrikes();
            }
            get
            {
                return this.enableEventTrading;
            }
        }

        /// <summary>
        /// Derives the event-trading button's state from the renderer's strike availability. Its
        /// visibility follows EnableEventTrading. With strikes present it is enabled and checked
        /// when the renderer is visible; with strikes missing it is disabled. In Ready it is
        /// enabled and unchecked, and its glyph alternates with the blink flag: one tick
        /// WarningColor, the next PrimaryTextColor. Any other state keeps the primary text color.
        /// </summary>
        private void WarnEmptyOptionStrikes()
        {
            Color color = Application.Instance.Themes.SelectedTheme.PrimaryTextColor;
            this.eventTradingButtonViewController.Visible = this.EnableEventTrading;
            switch (this.chart.EventTradingRenderer.StrikesAvailabilityState)
            {
                case ChartEventTradingRendererStrikesAvailabilityState.StrikesPresents:
                    this.eventTradingButtonViewController.Enabled = true;
                    this.eventTradingButtonViewController.Checked = this.chart.EventTradingRenderer.Visible;
                    break;
                case ChartEventTradingRendererStrikesAvailabilityState.StrikesMissing:
                    this.eventTradingButtonViewController.Enabled = false;
                    this.eventTradingButtonViewController.Checked = this.chart.EventTradingRenderer.Visible;
                    break;
                case ChartEventTradingRendererStrikesAvailabilityState.Ready:
                    this.eventTradingButtonViewController.Enabled = true;
                    this.eventTradingButtonViewController.Checked = false;
                    if (this.strikesWarningBlink)
                        color = Application.Instance.Themes.SelectedTheme.WarningColor;
                    break;
                default:
                    break;
            }

            // All three glyph colors get the same value, so hover and active states do not hide
            // the warning color.
            this.eventTradingButtonViewController.GlyphActiveColor = this.eventTradingButtonViewController.glyphHoverColor = this.eventTradingButtonViewController.GlyphColor = color;
            this.topToolBarRenderer.BGisDirty();
        }

        private void ShowEndOfBarChartCommand_Click(ToolBarRendererBaseItem b)
        {
            this.chart.CommandProcessor.ExecuteCommand(this.showEndOfBarChartCommand);
        }

        private void ShowQuickOrderEntryChartCommand_Click(ToolBarRendererBaseItem b)
        {
            this.chart.CommandProcessor.ExecuteCommand(this.showQuickOrderEntryCommand);
        }

        private void ShowHideSideBar_Click(ToolBarRendererBaseItem b)
        {
            this.ShowSideBar = !this.ShowSideBar;
        }

        private void Chart_ContextMenuOpening(NativeContextMenu cxM)
        {
            // While mouse trading is enabled, the handler returns without showing any context
            // menu.
            if (this.IsMouseTradingEnabled)
                return;

            if (this.CreateVSSContextMenu(out List<NativeMenuItem> vssMenuItems))
            {
                // VSS items are placed at the top only for the settings-button menu. For example,
                // two items go to indices 0 and 1, with the separator at index 2. Every other menu
                // is shown without them.
                if (cxM.Tag != null && cxM.Tag.ToString() == VSSControlNames.btnSettings)
                {
                    int index = 0;
                    foreach (NativeMenuItem btnVSS in vssMenuItems)
                        cxM.Items.Insert(index++, btnVSS);

                    cxM.Items.Insert(index, new NativeMenuSeparator());
                }
            }

            this.ShowContextMenu(cxM);
        }

        private void Chart_CopyClusterProfileToClipboard(string clusterText) => this.Window.ClipboardManager.SetTextToClipboard(clusterText);

        #endregion

        #region Trading

        /// <summary>
        /// Disables mouse trading whenever the core's current status, read from Core.Instance, is
        /// anything other than Connected. The mouse-trading button is refreshed afterwards in every
        /// case.
        /// </summary>
        private void Core_TradingStatusChanged(TradingStatus status)
        {
            this.chart?.UpdateTradingStatus();
            if (Core.Instance.TradingStatus != TradingStatus.Connected && this.chart != null && this.chart.MouseTradingEnabled)
                this.chart.CommandProcessor.ExecuteCommand(new MouseTradingChartCommand(this.chart, false));

            this.UpdateMouseTradingButton();
        }

        /// <summary>
        /// Runs the same handling as Core_TradingStatusChanged.
        /// </summary>
        private void Instance_OnStatusChanged(TradingStatus status)
        {
            this.Core_TradingStatusChanged(status);
        }

        /// <summary>
        /// Reruns the shared trading-status handling when the eSignal pad changes, so the chart,
        /// mouse trading and button state are re-evaluated.
        /// </summary>
        private void Chart_ESignalPadChanged()
        {
            this.Core_TradingStatusChanged(TradingStatus.Connected);
        }
        #endregion


    }
}
