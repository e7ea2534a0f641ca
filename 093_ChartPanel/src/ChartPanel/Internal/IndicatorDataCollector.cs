/*
 * Exposes each line series of one indicator as an export column and reads that indicator's values
 * bar by bar. Initialize appends one column per line and stores the line's position as its
 * ValueKey. GetCells passes that key back to the indicator, so cells come out in line order.
 * Because Initialize only appends, calling it twice duplicates every column.
 */
using System.Collections.Generic;
using ChartPanel.Export;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Exporting;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.Chart.TPO;

namespace ChartPanel.Internal;
internal class IndicatorDataCollector : IChartDataCollector
{
    private Indicator indicator;
    private readonly IList<ExporterColumn> allExportColumns;
    private bool isHidden;
    public string Name => indicator.ShortName;
    public IList<ExporterColumn> AllExportColumns => allExportColumns;

    public bool IsHidden
    {
        get
        {
            return isHidden;
        }
        private set
        {
            isHidden = value;
        }
    }

    public IndicatorDataCollector(Indicator indicator)
    {
        this.indicator = indicator;
        // Created once here; Initialize only appends to it.
        allExportColumns = [];
    }

    public void Initialize()
    {
        for (int i = 0; i < indicator.LinesSeries.Length; i++)
        {
            AllExportColumns.Add(new RowColumn
            {
                ColumnValueType = ColumnValueType.IndicatorValue,
                Header = indicator.ShortName + a.bj.쓠쓡() + indicator.LinesSeries[i].Name,
                Visible = true,
                ReadOnly = true,
                FormattedVisualName = indicator.LinesSeries[i].Name ?? a.bj.쓑(),
                ValueKey = i
            });
        }
    }

    public IEnumerable<ExporterCell> GetCells(int index)
    {
        List<ExporterCell> list = [];
        foreach (RowColumn item in AllExportColumns)
        {
            if (item.Visible)
            {
                // ValueKey holds the boxed line position set in Initialize, so column i reads line
                // i at this bar.
                double value = indicator.GetValue(index, (int)item.ValueKey);
                list.Add(new ExporterCell
                {
                    Value = value,
                    FormattedValue = value.ToString()
                });
            }
        }

        return list;
    }
}
