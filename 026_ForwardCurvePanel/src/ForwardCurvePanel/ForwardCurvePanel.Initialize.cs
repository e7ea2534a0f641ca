/*
 * Builds the panel's controls in a fixed order: grid structure, toolbar with its combo boxes, tab
 * strip, chart, table rows and context menu, then the event subscriptions. Each combo box is set
 * to its first item before its ValueChanged handler is attached, so that initial selection reaches
 * no handler. The settings and root events are wired last, after every control their handlers may
 * touch exists.
 */
namespace ForwardCurvePanel
{
    using global::ForwardCurvePanel.Presentation;

    using System.Collections.Generic;
    using System.Drawing;

    using TradingPlatform.BusinessLayer;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.ForwardCurve;
    using TradingPlatform.PresentationLayer.Renderers.Table;
    using TradingPlatform.PresentationLayer.Renderers.Toolbar;

    /// <summary>
    /// The panel's missing set-up: its toolbar (settings, curve type, view, input data, history, the loading label), the
    /// roots' tab strip with its add button, the chart, the table's rows (one per value, in the four groups that their
    /// hidden third column names) with their menu items and quick edits, and the handlers of the settings and the roots.
    /// </summary>
    public partial class ForwardCurvePanel
    {
        public override void Initialize()
        {
            base.Initialize();
            // Called after base.Initialize and before any row is added to the table below.
            UpdateGridStructure();

            topToolBarRenderer = new ToolBarRenderer(Window.CreateRenderingControl("toolbar"));
            thBurger = topToolBarRenderer.AddItem(new ToolBarRendererButtonItem { Glyph = btnBurgerGlyph });
            thBurger.OnMouseClick += thBurger_MouseClick;
            mnuCurveType = topToolBarRenderer.AddItem(new ToolbarRendererComboBoxItem { Items = GetCurveTypeComboItems() });
            mnuCurveType.SelectedItem = mnuCurveType.Items[0];
            mnuCurveType.ValueChanged += MnuCurveType_ItemSelected;
            mnuPanelViewType = topToolBarRenderer.AddItem(new ToolbarRendererComboBoxItem { Items = GetPanelViewTypeComboItems() });
            mnuPanelViewType.SelectedItem = mnuPanelViewType.Items[0];
            mnuPanelViewType.ValueChanged += MnuPanelViewType_ItemSelected;
            mnuInputData = topToolBarRenderer.AddItem(new ToolbarRendererComboBoxItem { Items = GetInputDataComboItems() });
            mnuInputData.SelectedItem = mnuInputData.Items[0];
            mnuInputData.ValueChanged += MnuInputData_ItemSelected;
            // The history reload button starts disabled. Its lambda ignores the click arguments
            // and calls OnHistoryReloadRequested.
            thButto = topToolBarRenderer.AddItem(new ToolBarRendererButtonItem { Glyph = PluginKeys.HistoryButtonGlyph, Enabled = false });
            thButto.OnMouseClick += _ => OnHistoryReloadRequested();
            thLabel = topToolBarRenderer.AddItem(new ToolBarRendererLabelItem());

            groupPanelTabsRenderer = new GroupPanelTabsRenderer(Window.CreateRenderingControl("tabs"));
            // The "+" button is the only item added to the strip here; its click goes to
            // BtnButton_MouseClick, while close and settings requests for a root tab arrive
            // through the strip's own events.
            groupPanelTabsRenderer.AddItem(new ToolBarRendererButtonItem { Text = "+" }).OnMouseClick += BtnButton_MouseClick;
            groupPanelTabsRenderer.CloseRequested += OnRootCloseRequested;
            groupPanelTabsRenderer.SettingsRequested += OnRootSettingsRequested;

            ChartRenderer = new ForwardCurveChart(Window.CreateRenderingControl("chart"));
            ChartRenderer.ValueModified += ChartRenderer_ValueModified;
            // Assigned as a method reference, not as a ready-built menu.
            ChartRenderer.ContextMenuProvider = GetChartContextMenu;

            // The rows' names are set by Localize; the hidden third column names each row's group.
            var rows = new List<TableRow>();
            string[] groups = { grouppanelTabTitle_general, grouppanelTabTitle_premiumDiscount, grouppanelTabTitle_basis, groupPanelTabTitle_historicalData };
            // Holds one entry per row, 19 in all, and each value indexes groups. For example, row
            // 8 has 1, so its hidden third column holds the premium/discount title. A new row
            // needs an entry here and a field assignment below.
            int[] groupOfRow = { 0, 0, 0, 0, 0, 0, 0, 1, 1, 1, 2, 2, 2, 3, 3, 3, 3, 3, 3 };
            for (int i = 0; i < groupOfRow.Length; i++)
            {
                // Each item is built with its index i, and rows keeps the added rows in the same
                // order, so rows[i] is the row for index i.
                var item = new ForwardCurveTableItem(i);
                item.BufferValue[2] = groups[groupOfRow[i]];
                rows.Add(table.AddItem(item));
            }
            // These fixed indices must agree with groupOfRow: rows 0 to 6 are general, 7 to 9
            // premium/discount, 10 to 12 basis and 13 to 18 historical data.
            rThExpirationDateValue = rows[0];
            rThDaysToExpirationValue = rows[1];
            rThSpotValue = rows[2];
            rThTValue = rows[3];
            rThThetaValue = rows[4];
            rThFairPriceValue = rows[5];
            rThPriceValue = rows[6];
            rThPremiumValue = rows[7];
            rThPremiumPercentValue = rows[8];
            rThPremiumPercentPAValue = rows[9];
            rThBasisValue = rows[10];
            rThBasisPercentValue = rows[11];
            rThBasisPercentPAValue = rows[12];
            rThHistory1Value = rows[13];
            rThHistory2Value = rows[14];
            rThHistory3Value = rows[15];
            rThHistoryBasisPercentPAValue = rows[16];
            rThHistoryBasisPercentPA2Value = rows[17];
            rThHistoryBasisPercentPA3Value = rows[18];

            mnuAddColumn = new NativeMenuItem { Text = loc._(LocKeys.Indicator_mnuContactSettings, application: PluginKeys.GetLocKey()), Action = MnuAddColumn_MouseClick };
            mnuDeleteColumn = new NativeMenuItem { Text = loc._(LocKeys.Indicator_context_Delete_column, application: PluginKeys.GetLocKey()), Action = MnuDeleteColumn_MouseClick };
            // The table's context menu lists the add item before the delete item.
            table.ContextMenuItems.Add(mnuAddColumn);
            table.ContextMenuItems.Add(mnuDeleteColumn);
            // GetValueCell is hooked in before a cell is edited, and AssignValueCell after the
            // edit.
            table.ProcessCellValueBeforeEdit += GetValueCell;
            table.AfterEditItem += AssignValueCell;

            // Settings reach the panel only through these handlers: date and flag changes call
            // OnSettingsApplied, and the expiry limit calls UpdateRootSymbols. Events raised while
            // the settings were being constructed came before these subscriptions.
            ForwardCurveSettings.DataChanged += OnSettingsApplied;
            ForwardCurveSettings.LimitExpDatesAmountChanged += UpdateRootSymbols;
            // A root change only sets NeedUpdate_ChartData; this handler does not rebuild the
            // chart data.
            settings_roots.RootChanged += () => NeedUpdate_ChartData = true;
        }
    }
}
