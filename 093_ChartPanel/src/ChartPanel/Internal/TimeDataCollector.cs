/*
 * Supplies one visible string export column with each bar's left time, converted from UTC to the
 * selected time zone. The time is formatted with a fixed format string under the platform culture.
 * Unlike DateTimeDataCollector, the format does not come from the culture's date and time
 * patterns, and the collector is not hidden after Initialize.
 */
using System;
using System.Collections.Generic;
using ChartPanel.Export;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Exporting;
using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace ChartPanel.Internal;
internal class TimeDataCollector : IChartDataCollector
{
    private Chart chart;
    private IList<ExporterColumn> allExportColumns;
    private bool isHidden;
    public string Name => a.bj.쓠쓒();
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

    public TimeDataCollector(Chart chart)
    {
        // AllExportColumns stays null until Initialize, so Initialize must be called before
        // GetCells.
        this.chart = chart;
    }

    public void Initialize()
    {
        AllExportColumns =
        [
            new RowColumn
            {
                ColumnValueType = ColumnValueType.String,
                Header = a.bj.쓠쓒(),
                Visible = true,
                ReadOnly = true
            }
        ];
        // This column is shown by default.
        IsHidden = false;
    }

    public IEnumerable<ExporterCell> GetCells(int index)
    {
        List<ExporterCell> list = [];
        foreach (RowColumn item in AllExportColumns)
        {
            if (item.Visible)
            {
                // index must be a valid bar position in the main series' cache item.
                DateTime timeLeft = chart.MainCashItemSeries.CashItem[index].TimeLeft;
                list.Add(new ExporterCell
                {
                    Value = timeLeft,
                    FormattedValue = FormatTime(timeLeft)
                });
            }
        }

        return list;
    }

    private string FormatTime(DateTime dt)
    {
        // The format string is fixed, but the culture still decides things such as month and day
        // names.
        return Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(dt).ToString(a.bj.쓠쓹(), Core.Instance.TimeUtils.CultureInfo);
    }
}
