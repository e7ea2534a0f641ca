/*
 * Declares the panel's renderers, toolbar items, table rows and chart series, and maps editable
 * table cells to the selected root's expiries and back. Three rows can be edited: price,
 * annualised basis and expiration date. GetValueCell gives the editor the model value instead of
 * the formatted buffer text, and AssignValueCell writes the edited value back. In every row,
 * columns 0 to 2 hold labels and each column from 3 onward holds one expiry.
 */
namespace ForwardCurvePanel
{
    using global::ForwardCurvePanel.BusinessObjects;
    using global::ForwardCurvePanel.Presentation;

    using System;
    using System.Collections.Generic;
    using System.Linq;

    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.ForwardCurve;
    using TradingPlatform.PresentationLayer.Renderers.Table;
    using TradingPlatform.PresentationLayer.Renderers.Toolbar;

    public partial class ForwardCurvePanel
    {
        /// <summary>
        /// OnLayoutUpdated makes this label visible only in horizontal view while at least one root
        /// is open.
        /// </summary>
        private INativeControl noTapsMessageLabelRenderer;
        private ForwardCurveChart ChartRenderer;
        /// <summary>
        /// Holds one tab per open root; each tab's Tag is its ForwardCurveRootItem.
        /// </summary>
        private GroupPanelTabsRenderer groupPanelTabsRenderer;
        private ToolBarRenderer topToolBarRenderer;

        /// <summary>
        /// COMBOBOX: CurveType
        /// </summary>
        private ToolbarRendererComboBoxItem mnuCurveType;
        /// <summary>
        /// BUTTON: History
        /// </summary>
        private ToolBarRendererButtonItem thButto;
        /// <summary>
        /// COMBOBOX: PanelViewType
        /// </summary>
        private ToolbarRendererComboBoxItem mnuPanelViewType;
        /// <summary>
        /// COMBOBOX: InputData
        /// </summary>
        private ToolbarRendererComboBoxItem mnuInputData;
        /// <summary>
        /// BUTTON: Burger
        /// </summary>
        private ToolBarRendererButtonItem thBurger;
        /// <summary>
        /// LABEL: ThreadActivity
        /// </summary>
        private ToolBarRendererLabelItem thLabel;

        /// <summary>
        /// ROW: expirationDate
        /// </summary>
        private TableRow rThExpirationDateValue;
        /// <summary>
        /// ROW: daysToExpiration
        /// </summary>
        private TableRow rThDaysToExpirationValue;
        /// <summary>
        /// ROW: spot
        /// </summary>
        private TableRow rThSpotValue;
        /// <summary>
        /// ROW: t
        /// </summary>
        private TableRow rThTValue;
        /// <summary>
        /// ROW: theta
        /// </summary>
        private TableRow rThThetaValue;
        /// <summary>
        /// ROW: fairPrice
        /// </summary>
        private TableRow rThFairPriceValue;
        /// <summary>
        /// ROW: settlePrice
        /// </summary>
        private TableRow rThPriceValue;
        /// <summary>
        /// ROW: premium
        /// </summary>
        private TableRow rThPremiumValue;
        /// <summary>
        /// ROW: premiumPercent
        /// </summary>
        private TableRow rThPremiumPercentValue;
        /// <summary>
        /// ROW: premiumPercentPA
        /// </summary>
        private TableRow rThPremiumPercentPAValue;
        /// <summary>
        /// ROW: basis
        /// </summary>
        private TableRow rThBasisValue;
        /// <summary>
        /// ROW: basisPercent
        /// </summary>
        private TableRow rThBasisPercentValue;
        /// <summary>
        /// ROW: basisPercentPA
        /// </summary>
        private TableRow rThBasisPercentPAValue;
        /// <summary>
        /// ROW: history
        /// </summary>
        private TableRow rThHistory1Value;
        /// <summary>
        /// ROW: history2
        /// </summary>
        private TableRow rThHistory2Value;
        /// <summary>
        /// ROW: history3
        /// </summary>
        private TableRow rThHistory3Value;
        /// <summary>
        /// ROW: historyBasisPercentPA
        /// </summary>
        private TableRow rThHistoryBasisPercentPAValue;
        /// <summary>
        /// ROW: historyBasisPercentPA2
        /// </summary>
        private TableRow rThHistoryBasisPercentPA2Value;
        /// <summary>
        /// ROW: historyBasisPercentPA3
        /// </summary>
        private TableRow rThHistoryBasisPercentPA3Value;

        private NativeMenuItem mnuAddColumn;
        private NativeMenuItem mnuDeleteColumn;

        /// <summary>
        /// Set when autosize could not be computed because the table width was still 0, so a later
        /// tick retries.
        /// </summary>
        private bool needAutosizeRefresh;

        /// <summary>
        /// Flipped on every timer tick to make the history button glyph blink while a load runs.
        /// </summary>
        private bool blinking;

        /// <summary>
        /// The axis series covering the sorted union of all expiry dates, with one padding point at
        /// each end.
        /// </summary>
        private ForwardCurveTerceraChartXYSeries ChartXYSeries;
        /// <summary>
        /// These lists are indexed like settings_roots.Roots. For each root, the price, fair-price
        /// and three history series hold points for the same expiries in the same order, which the
        /// in-place chart update relies on.
        /// </summary>
        private List<ForwardCurveTerceraChartXYSeries> ChartXYSeriesPrices = new List<ForwardCurveTerceraChartXYSeries>();
        private List<ForwardCurveTerceraChartXYSeries> ChartXYSeriesFairPrice = new List<ForwardCurveTerceraChartXYSeries>();
        private List<List<ForwardCurveTerceraChartXYSeries>> ChartXYSeriesIndicators = new List<List<ForwardCurveTerceraChartXYSeries>>();

        // Toolbars
        protected override ToolBarRenderer TopToolBar => topToolBarRenderer;

        // Table
        protected override TableItem AssociatedTableItem => new ForwardCurveTableItem(0);

        /// <summary>
        /// Returns the raw model value for the three editable rows and the cell's own value for
        /// every other row. Example: a price cell in column 4 reads ExpDates[1].Price. For those
        /// rows the cell must be in an expiry column.
        /// </summary>
        private object GetValueCell(TableCell cel, TableRow row)
        {
            if (SelectedRootItem != null && row == rThPriceValue)
            {
                return SelectedRootItem.ExpDates[row.cells.IndexOf(cel) - 3].Price;
            }
            else if (SelectedRootItem != null && row == rThBasisPercentPAValue)
            {
                return SelectedRootItem.ExpDates[row.cells.IndexOf(cel) - 3].BasisPercentPA;
            }
            else if (SelectedRootItem != null && row == rThExpirationDateValue)
            {
                return SelectedRootItem.ExpDates[row.cells.IndexOf(cel) - 3].ExpDate;
            }
            return cel.Value;
        }
        /// <summary>
        /// Price is stored directly, and a basis value is converted through GetPriceFromBasis
        /// before SetPrice. Price edits need no rebuild because the in-place chart update picks
        /// them up. A date edit reapplies the expiries and requests a full rebuild, because chart x
        /// positions come from expiry dates.
        /// </summary>
        private void AssignValueCell(object previous, TableItem li, int col, object value, int drow)
        {
            var row = table.RowsArray.FirstOrDefault(x => x.item == li);
            if (row == rThPriceValue)
            {
                SelectedRootItem.ExpDates[col - 3].SetPrice((double)value);
            }
            else if (row == rThBasisPercentPAValue)
            {
                SelectedRootItem.ExpDates[col - 3].SetPrice(SelectedRootItem.ExpDates[col - 3].GetPriceFromBasis((double)value));
            }
            else if (row == rThExpirationDateValue)
            {
                SelectedRootItem.ExpDates[col - 3].SetExpDate((DateTime)value);
                SelectedRootItem.ApplyExpDates();
                NeedUpdate_ChartData = true;
            }
        }
    }
}
