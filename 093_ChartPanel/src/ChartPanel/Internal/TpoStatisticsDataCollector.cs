/*
 * Exports TPO profile statistics for each bar. Initialize caches the chart's main cache item as a
 * TPO cache item and builds one column for each key in the statistic renderer's column settings.
 * GetCells finds the profile whose index range contains the bar and asks the renderer for each
 * visible column's value. Bars past the historical data, or outside every profile, give an empty
 * row. Initialize must run before GetCells because the cached item and the columns are set there.
 */
using System.Collections.Generic;
using System.Linq;
using ChartPanel.Export;
using TradingPlatform.PresentationLayer.Exporting;
using TradingPlatform.PresentationLayer.Renderers.Chart.TPO;

namespace ChartPanel.Internal;
internal class TpoStatisticsDataCollector : IChartDataCollector
{
    private readonly TPOChart tpoChart;
    private TPOChartCasheItem tpoCashItem;
    private IList<ExporterColumn> allExportColumns;
    public TpoStatisticsDataCollector(TPOChart chart)
    {
        tpoChart = chart;
    }

    public string Name => a.bj.쓠쓘();
    public IList<ExporterColumn> AllExportColumns
    {
        get
        {
            return allExportColumns;
        }
        private set
        {
            allExportColumns = value;
        }
    }

    /// <summary>
    /// Always reported as visible, regardless of column state.
    /// </summary>
    public bool IsHidden => false;

    public IEnumerable<ExporterCell> GetCells(int index)
    {
        List<ExporterCell> list = new List<ExporterCell>();
        // An index at or beyond the count of historical items returns an empty list.
        if (tpoCashItem.historicalData.Count > index)
        {
            // Both bounds are inclusive: a profile spanning 10..19 covers indexes 10 and 19. If
            // ranges overlap, the first profile in list order wins.
            TPOChartItem tPOChartItem = tpoCashItem.Profiles.FirstOrDefault(profile => profile.LeftIndex <= index && profile.RightIndex >= index);
            if (tPOChartItem != null)
            {
                foreach (RowColumn allExportColumn in AllExportColumns)
                {
                    if (allExportColumn.Visible)
                    {
                        // ValueKey holds the statistic type set in Initialize, and it selects
                        // which statistic the renderer computes for this profile.
                        double value = tpoChart.tpoChartStatisticrender.GetValue(tPOChartItem, (TPOChartStatisticRendererItemType)allExportColumn.ValueKey);
                        list.Add(new ExporterCell
                        {
                            Value = value,
                            FormattedValue = value.ToString()
                        });
                    }
                }
            }
        }

        return list;
    }

    public void Initialize()
    {
        tpoCashItem = tpoChart?.MainCashItemSeries?.CashItem as TPOChartCasheItem;
        // Clearing first empties the old list for anyone still holding it, before a new list
        // replaces it.
        AllExportColumns?.Clear();
        AllExportColumns = [];
        if (tpoChart?.tpoChartStatisticrender?.ColumnsSettings != null)
        {
            foreach (TPOChartStatisticRendererItemType key in tpoChart.tpoChartStatisticrender.ColumnsSettings.Keys)
            {
                AllExportColumns.Add(new RowColumn
                {
                    ColumnValueType = ColumnValueType.IndicatorValue,
                    Header = TPOChartStatisticRenderer.GetLocalized(key),
                    Visible = false,
                    ValueKey = key
                });
            }
        }
    }
}
