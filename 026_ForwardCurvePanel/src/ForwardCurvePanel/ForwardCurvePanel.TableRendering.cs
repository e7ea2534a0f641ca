/*
 * Refreshes the table for the selected root on each timer tick and computes the values plotted for
 * each expiry. PanelDataForProcessing writes formatted strings into the row buffers, shows or
 * hides expiry columns and history rows, recomputes autosize, and calls UpdateChartData with
 * refreshPanels as the full-rebuild flag. GetBasisPremiumValue picks prices or annualised basis by
 * curve type and, in spread input modes, subtracts each expiry's value from that of a later
 * contract.
 */
namespace ForwardCurvePanel
{
    using global::ForwardCurvePanel.BusinessObjects;
    using global::ForwardCurvePanel.Presentation;

    using System;
    using System.Drawing;
    using System.Linq;

    using TradingPlatform.BusinessLayer;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.ForwardCurve;
    using TradingPlatform.PresentationLayer.Renderers.Table;

    public partial class ForwardCurvePanel
    {
        private void PanelDataForProcessing(bool refreshPanels)
        {
            // isProcessing blocks re-entry while a pass runs. The finally block always clears it,
            // including after the early return when no root is selected.
            if (isProcessing)
            {
                return;
            }

            try
            {
                isProcessing = true;

                var root = SelectedRootItem;
                if (root == null)
                {
                    // With no root selected, every column is hidden, the no-data message shows,
                    // and the chart receives null series.
                    for (int j = 0; j < table.columns.Count; j++)
                    {
                        table.columns[j].Hidden = true;
                    }
                    table.NoDataMode = true;
                    table.BGIsDirty();
                    ChartRenderer.UpdateSeries(null, null, null, null, null);
                    return;
                }

                table.NoDataMode = false;

                int dcount = root.ExpDates.Count;
                // Column j shows expiry j−3, so it is hidden when j−2 exceeds the expiry count.
                // Example: with 2 expiries, columns 3 and 4 are shown and column 5 onward is
                // hidden.
                for (int j = 3; j < table.columns.Count; j++)
                {
                    table.columns[j].Hidden = j - 2 > dcount;
                }

                // Column 1 holds the row labels, and columns 0 and 2 stay hidden. The history row
                // labels below are rebuilt on every pass so they show the current history dates.
                table.columns[0].Hidden = true;
                table.columns[1].Hidden = false;
                table.columns[2].Hidden = true;
                table.columns[1].HeaderText = string.Empty;

                ((ForwardCurveTableItem)rThHistory1Value.item).BufferValue[1] = GetNameWithDate(loc._(LocKeys.Indicator_thPrice, application: PluginKeys.GetLocKey()), ForwardCurveSettings.HistoryDate1);
                ((ForwardCurveTableItem)rThHistory2Value.item).BufferValue[1] = GetNameWithDate(loc._(LocKeys.Indicator_thPrice, application: PluginKeys.GetLocKey()), ForwardCurveSettings.HistoryDate2);
                ((ForwardCurveTableItem)rThHistory3Value.item).BufferValue[1] = GetNameWithDate(loc._(LocKeys.Indicator_thPrice, application: PluginKeys.GetLocKey()), ForwardCurveSettings.HistoryDate3);
                ((ForwardCurveTableItem)rThHistoryBasisPercentPAValue.item).BufferValue[1] = GetNameWithDate(loc._(LocKeys.Indicator_thBasisPercentPA, application: PluginKeys.GetLocKey()), ForwardCurveSettings.HistoryDate1);
                ((ForwardCurveTableItem)rThHistoryBasisPercentPA2Value.item).BufferValue[1] = GetNameWithDate(loc._(LocKeys.Indicator_thBasisPercentPA, application: PluginKeys.GetLocKey()), ForwardCurveSettings.HistoryDate2);
                ((ForwardCurveTableItem)rThHistoryBasisPercentPA3Value.item).BufferValue[1] = GetNameWithDate(loc._(LocKeys.Indicator_thBasisPercentPA, application: PluginKeys.GetLocKey()), ForwardCurveSettings.HistoryDate3);

                // Expiry i fills column i+3 of every row. A NaN value or a missing symbol leaves
                // the cell empty instead of showing a number.
                for (int i = 0; i < root.ExpDates.Count; i++)
                {
                    var expDate = root.ExpDates[i];

                    var col = table.columns[i + 3];
                    col.HeaderText = expDate.Name;
                    // Custom expiry columns are tinted with the theme accent colour at low alpha;
                    // other columns have no back colour.
                    col.BackColor = expDate.ItemType == ForwardCurveExpDateItemType.Custom ? Color.FromArgb(50, Application.Instance.Themes.SelectedTheme.AccentColor) : Color.Empty;

                    ((ForwardCurveTableItem)rThPriceValue.item).BufferValue[i + 3] = double.IsNaN(expDate.Price) || expDate.Symbol == null ? string.Empty : expDate.Symbol.FormatPrice(expDate.Price);
                    ((ForwardCurveTableItem)rThExpirationDateValue.item).BufferValue[i + 3] = expDate.ExpDate == DateTime.MinValue || expDate.Symbol == null ? string.Empty : Core.Instance.TimeUtils.GetFormatedDate(expDate.ExpDate);
                    string s = string.Empty;
                    // The spot cell shows the spot symbol's last price, or stays empty when there
                    // is no spot symbol.
                    if (expDate.SpotSymbol != null)
                    {
                        s = expDate.SpotSymbol.FormatPrice(expDate.SpotSymbol.Last);
                    }
                    ((ForwardCurveTableItem)rThSpotValue.item).BufferValue[i + 3] = s;
                    ((ForwardCurveTableItem)rThDaysToExpirationValue.item).BufferValue[i + 3] = expDate.DaysToExpire < 0 || expDate.Symbol == null ? string.Empty : $"{expDate.DaysToExpire}";
                    ((ForwardCurveTableItem)rThTValue.item).BufferValue[i + 3] = double.IsNaN(expDate.t) || expDate.Symbol == null ? string.Empty : $"{expDate.t.ToString("#.###########")}";
                    ((ForwardCurveTableItem)rThFairPriceValue.item).BufferValue[i + 3] = double.IsNaN(expDate.FairPrice) || expDate.Symbol == null ? string.Empty : expDate.Symbol.FormatPrice(expDate.FairPrice);
                    ((ForwardCurveTableItem)rThThetaValue.item).BufferValue[i + 3] = double.IsNaN(expDate.Theta) || expDate.Symbol == null ? string.Empty : $"{expDate.Theta.ToString("#.###########")}";

                    ((ForwardCurveTableItem)rThPremiumValue.item).BufferValue[i + 3] = double.IsNaN(expDate.Premium) || expDate.Symbol == null ? string.Empty : expDate.Symbol.FormatPrice(expDate.Premium);
                    ((ForwardCurveTableItem)rThPremiumPercentValue.item).BufferValue[i + 3] = double.IsNaN(expDate.PremiumPercent) || expDate.Symbol == null ? string.Empty : $"{expDate.PremiumPercent.ToString("0.0########")}%";
                    ((ForwardCurveTableItem)rThPremiumPercentPAValue.item).BufferValue[i + 3] = double.IsNaN(expDate.PremiumPercentPA) || expDate.Symbol == null ? string.Empty : $"{expDate.PremiumPercentPA.ToString("0.0########")}%";
                    ((ForwardCurveTableItem)rThBasisValue.item).BufferValue[i + 3] = double.IsNaN(expDate.Basis) || expDate.Symbol == null ? string.Empty : expDate.Symbol.FormatPrice(expDate.Basis);
                    ((ForwardCurveTableItem)rThBasisPercentValue.item).BufferValue[i + 3] = double.IsNaN(expDate.BasisPercent) || expDate.Symbol == null ? string.Empty : $"{expDate.BasisPercent.ToString("0.0########")}%";
                    ((ForwardCurveTableItem)rThBasisPercentPAValue.item).BufferValue[i + 3] = double.IsNaN(expDate.BasisPercentPA) || expDate.Symbol == null ? string.Empty : $"{expDate.BasisPercentPA.ToString("0.0########")}%";
                    ((ForwardCurveTableItem)rThHistory1Value.item).BufferValue[i + 3] = double.IsNaN(expDate.HistoryValue1) || expDate.Symbol == null ? string.Empty : expDate.Symbol.FormatPrice(expDate.HistoryValue1);
                    ((ForwardCurveTableItem)rThHistory2Value.item).BufferValue[i + 3] = double.IsNaN(expDate.HistoryValue2) || expDate.Symbol == null ? string.Empty : expDate.Symbol.FormatPrice(expDate.HistoryValue2);
                    ((ForwardCurveTableItem)rThHistory3Value.item).BufferValue[i + 3] = double.IsNaN(expDate.HistoryValue3) || expDate.Symbol == null ? string.Empty : expDate.Symbol.FormatPrice(expDate.HistoryValue3);
                    ((ForwardCurveTableItem)rThHistoryBasisPercentPAValue.item).BufferValue[i + 3] = double.IsNaN(expDate.HistoryBasisPercentPA1) || expDate.Symbol == null ? string.Empty : $"{expDate.Symbol.FormatPrice(expDate.HistoryBasisPercentPA1)}%";
                    ((ForwardCurveTableItem)rThHistoryBasisPercentPA2Value.item).BufferValue[i + 3] = double.IsNaN(expDate.HistoryBasisPercentPA2) || expDate.Symbol == null ? string.Empty : $"{expDate.Symbol.FormatPrice(expDate.HistoryBasisPercentPA2)}%";
                    ((ForwardCurveTableItem)rThHistoryBasisPercentPA3Value.item).BufferValue[i + 3] = double.IsNaN(expDate.HistoryBasisPercentPA3) || expDate.Symbol == null ? string.Empty : $"{expDate.Symbol.FormatPrice(expDate.HistoryBasisPercentPA3)}%";
                }

                // Buffers are pushed to the table only once every column has been filled.
                table.UpdateAllItems(true, null);

                // History
                rThHistory1Value.Visible = rThHistoryBasisPercentPAValue.Visible = ForwardCurveSettings.HistoryDate1Enabled;

                rThHistory2Value.Visible = rThHistoryBasisPercentPA2Value.Visible = ForwardCurveSettings.HistoryDate2Enabled;

                rThHistory3Value.Visible = rThHistoryBasisPercentPA3Value.Visible = ForwardCurveSettings.HistoryDate3Enabled;

                // The row at index 16 is shown only while a history date is enabled. The count and
                // type checks make this a no-op when there is no group row at that index.
                if (table.RowsArray.Count > 16 && table.RowsArray[16] is TableGroupRow grow)
                {
                    grow.Visible = ForwardCurveSettings.HistoryDate1Enabled || ForwardCurveSettings.HistoryDate2Enabled || ForwardCurveSettings.HistoryDate3Enabled;
                }

                // Regrouping, expanding and rebuilding the header menu run only on a full refresh.
                if (refreshPanels)
                {
                    table.Regroup();
                    table.ExpandAll();
                    table.UpdateHeaderContextMenu();
                }

                if (refreshPanels || needAutosizeRefresh)
                {
                    // A width of 0 means the table is not laid out yet, so autosize is deferred
                    // through the flag. Otherwise autosize is on when visible columns average more
                    // than 80 px. Example: 800 px over 5 columns gives 160, so it is on; over 12
                    // columns gives about 67, so it is off.
                    if (table.Layout.Width == 0)
                    {
                        needAutosizeRefresh = true;
                    }
                    else
                    {
                        table.Autosize = table.Layout.Width / (float)table.columns.Count(x => x.Visible && !x.Hidden) > 80;
                        needAutosizeRefresh = false;
                    }
                }

                // The chart updates on every pass, fully only when refreshPanels is set. Quick
                // editors are rebuilt only on a full refresh, after the column set is final.
                UpdateChartData(refreshPanels);
                if (refreshPanels)
                {
                    UpdateCellQuickEditors();
                }
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex);
            }
            finally
            {
                isProcessing = false;
            }
        }

        /// <summary>
        /// Returns, in order: whether the point is plottable, the plotted value, the fair value,
        /// and the three history values. Price curves use prices and term structure uses annualised
        /// basis. History values are never turned into spreads.
        /// </summary>
        private (bool, double, double, double, double, double) GetBasisPremiumValue(ForwardCurveRootItem rootParent, ForwardCurveExpDateItem expDate, int expDateIndex)
        {
            bool valid = true;
            bool curveType = ForwardCurveSettings.CurveType == ForwardCurvePanelCurveType.Price;

            double y = curveType ? expDate.Price : expDate.BasisPercentPA;
            double yFairPrice = curveType ? expDate.FairPrice : expDate.BasisPercentPAFair;
            double y3 = curveType ? expDate.HistoryValue1 : expDate.HistoryBasisPercentPA1;
            double y4 = curveType ? expDate.HistoryValue2 : expDate.HistoryBasisPercentPA2;
            double y5 = curveType ? expDate.HistoryValue3 : expDate.HistoryBasisPercentPA3;

            if (ForwardCurveSettings.InputData != ForwardCurvePanelInputData.Prices)
            {
                // Any non-Prices mode not matched below, including SettlementType, compares with
                // the next expiry. Second- and third-contract spreads use offsets of 2 and 3.
                // Example: with 4 expiries and offset 2, indexes 0 and 1 are valid, while 2 and 3
                // are marked invalid and not plotted.
                int deltaExpDateIndex = 1;
                if (ForwardCurveSettings.InputData == ForwardCurvePanelInputData.SecondContractSpread)
                {
                    deltaExpDateIndex = 2;
                }
                else
                if (ForwardCurveSettings.InputData == ForwardCurvePanelInputData.ThirdContractSpread)
                {
                    deltaExpDateIndex = 3;
                }
                if (expDateIndex + deltaExpDateIndex >= rootParent.ExpDates.Count)
                {
                    valid = false;
                }
                else
                {
                    var root = rootParent.ExpDates[expDateIndex + deltaExpDateIndex];
                    // In term-structure spread mode, this uses the later contract's annualised
                    // basis values, matching the units already held in y and yFairPrice.
                    y = (curveType ? root.Price : root.BasisPercentPA) - y;
                    yFairPrice = (curveType ? root.FairPrice : root.BasisPercentPAFair) - yFairPrice;
                }
            }
            return (valid, y, yFairPrice, y3, y4, y5);
        }
    }
}
