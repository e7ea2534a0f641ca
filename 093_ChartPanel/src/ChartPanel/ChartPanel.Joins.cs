// The chart panel's members that its partial files call and that no part holds (written from their callers; the
// readable twins that the files already held are joined by name in the files themselves).
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.VolumeAnalysis;
using TradingPlatform.PresentationLayer.Renderers.Chart.Extensions;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;
using TradingPlatform.PresentationLayer.Renderers;

namespace ChartPanel
{
    public partial class ChartPanel
    {
        /// <summary>The time &amp; sales that the chart hosts beside it: the platform's embedded tape (064).</summary>
        private const string timeSalesPluginName = TradingPlatform.PresentationLayer.TabStart.Model.PluginFullNames.TimeSalesEmbedded;

        private string _shouldCreateIndicator;

        private PluginParameters endOfBarSavedData;

        /// <summary>The indicator that a restored panel adds once its chart has loaded.</summary>
        private IndicatorInfo SelectedIndicatorInfo { get; set; }

        /// <summary>The localisation context of the panel's texts (its folder, as its combos are localised).</summary>
        private string ApplicationId => this.PluginInfo?.FolderName;

        /// <summary>The style the chart draws its bars in (none without a chart).</summary>
        private ChartDrawingType? CurrentChartType => this.chart?.Model?.ChartDrawingType;

        /// <summary>The chart's own symbols (the overlays' come after them in GetAllCurrentSymbols).</summary>
        private IEnumerable<Symbol> CurrentSymbols()
        {
            if (this.CurrentSymbol != null)
                yield return this.CurrentSymbol;
        }

        private void TfController_OnMouseClick(ToolBarRendererBaseItem item) => this.tfController_OnDataSelected();

        private void ShowGlobalSetAggregation() => this.ShowTimeFrameSelector();

        private void ShowAggregationSelectorOnCenter(object args) => this.Window.Invoke(() => this.ShowTimeFrameSelector());

        private void Chart_ShowObjectsToolbarChanged() => this.RestoreSidebarVisibilitySetting();

        /// <summary>Keeps the side bar and its toolbar button as the panel's ShowSideBar says.</summary>
        private void RestoreSidebarVisibilitySetting()
        {
            if (this.sidebarManager != null && this.sidebarManager.IsVisible != this.ShowSideBar)
                this.sidebarManager.IsVisible = this.ShowSideBar;
            if (this.showSideBarButton != null)
                this.showSideBarButton.Checked = this.ShowSideBar;
        }

        private void RefreshUI()
        {
            this.topToolBarRenderer?.BGisDirty();
            this.OnLayoutUpdated();
        }

        private void Restart()
        {
            this.OnLayoutUpdated();
            this.chart?.RedrawBuffer();
        }

        private void UpdateToolbarState()
        {
            this.UpdateToolbarButtonsState();
            this.UpdateMouseTradingButton();
        }

        /// <summary>The toolbar shows the time left to the end of the bar: it is drawn again.</summary>
        private void UpdateTimeLeftTbControllerValue() => this.topToolBarRenderer?.BGisDirty();

        private void UpdateControlParamsFromSettings()
        {
            this.UpdateToolbarState();
            this.OnLayoutUpdated();
        }

        private void UpdateControlSizeParams() => this.OnLayoutUpdated();

        private void IntervalResolveVisualWrapper() => this.SetupTFComboitems();

        private void IntervalResolveLogicalWrapper() => this.SelectCurrentStyle();

        private void ApplyChartSettings() => this.chart.windowsContainer.LayoutWindows();

        /// <summary>Double-clicking the bars jumps back to the newest bar.</summary>
        private void ToggleNavigationState() => this.chart.ToEnd();

        private bool HasAccounts() => Core.Instance.Accounts.Length > 0;

        private static bool IsMouseTradingOrderType(OrderType orderType) =>
            orderType.Type == OrderTypeType.Market || orderType.Type == OrderTypeType.Limit || orderType.Type == OrderTypeType.Stop;

        private void CreateIndicator()
        {
            this.chart.AllLoadingFinished -= this.CreateIndicator;
            if (this.SelectedIndicatorInfo != null)
                this.chart.AddIndicator(this.SelectedIndicatorInfo, false, null, null, true);
            this.SelectedIndicatorInfo = null;
        }

        /// <summary>The volume-analysis items of the context menu opened on the volume-analysis settings button.</summary>
        private bool CreateVSSContextMenu(out List<NativeMenuItem> items)
        {
            items = new List<NativeMenuItem>
            {
                new SetClusterVisibilityChartCommand(this.chart).ToNativeMenuItem(this.chart.CommandProcessor),
                new SetTimeStatisticsVisibilityChartCommand(this.chart).ToNativeMenuItem(this.chart.CommandProcessor),
                new SetTimeHistogramVisibilityChartCommand(this.chart).ToNativeMenuItem(this.chart.CommandProcessor),
                new OpenVolumeAnalysisSettingsChartCommand(this.chart).ToNativeMenuItem(this.chart.CommandProcessor),
            };
            return items.Count > 0;
        }

        private void ChartPowerTradesRenderer_OnAreaSelected(DateTime time) => this.PowerTradesPanel?.RizeEvent(Strings.PowerTradesAreaSelected, time);

        private void ChartPowerTradesRendererOnOnClearAll() => this.PowerTradesPanel?.RizeEvent(Strings.PowerTradesClearAll);

        private void SetPowerTradesVisibility(bool visible)
        {
            if (this.PowerTradesPanel?.Window != null)
                this.PowerTradesPanel.Window.Layout.Visible = visible;
            this.OnLayoutUpdated();
        }

        private void RestorePowerTradesSettings()
        {
            if (this.PowerTradesPanel != null && this.powerTradesSettings.Count > 0)
                this.PowerTradesPanel.Settings = this.powerTradesSettings;
        }

        /// <summary>Shares whether the power trades table is shown (the platform keeps it with the panel's state).</summary>
        private void UpdatePropertyValue() => this.SetSharedPropertyValue(nameof(this.PowerTradesPanelVisible), this.PowerTradesPanelVisible);

        /// <summary>The time &amp; sales beside the chart follows the chart's symbol and account.</summary>
        private void SetTimeSalesLinkingProperties()
        {
            if (this.TimeSalesPanel is not Plugin timeSales)
                return;
            timeSales.CurrentSymbol = this.CurrentSymbol;
            timeSales.CurrentAccount = this.CurrentAccount;
        }

        /// <summary>The bar picked on the chart: the time &amp; sales beside it is handed that bar's interval (it lists its
        /// trades); none picked: it is cleared.</summary>
        private void BarSelectorRenderer_SelectedBarChanged()
        {
            long left = 0, right = 0;
            int index = this.chart.barSelectorRenderer.SelectedBarIdx;
            if (index < 0)
            {
                this.TemplateSendCandlesReset();
                return;
            }
            this.chart.MainCashItemSeries.GetTime(index, ref left, ref right);
            this.TemplateSendCandlesVisibleRangeAdded(new DateTime(left, DateTimeKind.Utc), new DateTime(right, DateTimeKind.Utc));
        }

        /// <summary>The order entry beside the chart is set up: embedded, told of, shown as the toolbar button says.</summary>
        private void OeCreated()
        {
            Application.Instance.SendCommand(new ApplicationCommandSetParent { Parent = this, Plugin = this.auxiliaryPlugin });
            this.auxiliaryPlugin.SubscribeEvent(Constants.OE_Selected_Symbol_Changed, this.OnOESymbolChanged);
            this.auxiliaryPlugin.SubscribeEvent(Constants.OE_Properties_Changed, this.Oe_OnPropertiesChanged);
            this.auxiliaryPlugin.SubscribeEvent(Constants.OE_Open_Invoke, this.Oe_OnOpenInvoke);
            if (this.pendingOeSettings != null)
                this.auxiliaryPlugin.Settings = this.pendingOeSettings;
            Core.Instance.OnTradingStatusChanged += this.Oe_OnTradingStatusChanged;
            this.ToggleOEvisibility();
        }

        private void Oe_OnPropertiesChanged(IPlugin plugin, object[] args) => this.OnLayoutUpdated();

        private void Oe_OnOpenInvoke(IPlugin plugin, object[] args) => this.ShowOe = true;

        private void Oe_OnTradingStatusChanged(TradingStatus status) => this.UpdateMouseTradingButton();

        internal static class UIIDs
        {
            internal const string alertWindowUiid = nameof(alertWindowUiid);
            internal const string overlayList = nameof(overlayList);
        }
    }
}
