/*
 * Supplies one string column for chart export that holds each bar's left time, converted from UTC
 * to the selected time zone. The time is formatted with a pattern built from the platform
 * culture's short date and long time patterns. The pattern is rebuilt each time UseTicks is
 * assigned, and the constructor assigns it so a pattern exists before any formatting. Initialize
 * must run before GetCells, which walks AllExportColumns, and it leaves the collector marked
 * hidden.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using ChartPanel.Export;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Exporting;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.Chart.TPO;

namespace ChartPanel.Internal;
internal class DateTimeDataCollector : IChartDataCollector
{
    private Chart chart;
    private IList<ExporterColumn> allExportColumns;
    private bool isHidden;
    private bool useTicks;
    private string dateTimePattern;
    public string Name => a.bj.쓠쓷();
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

    internal bool UseTicks
    {
        get
        {
            return useTicks;
        }
        set
        {
            useTicks = value;
            // The culture is read only here, so a culture change takes effect only on the next
            // UseTicks assignment.
            DateTimePattern = BuildDateTimePattern(value);
        }
    }

    internal string DateTimePattern
    {
        get
        {
            return dateTimePattern;
        }
        private set
        {
            dateTimePattern = value;
        }
    }

    public DateTimeDataCollector(Chart chart)
    {
        this.chart = chart;
        // Assigning through the property rather than the field is what builds the initial
        // DateTimePattern.
        UseTicks = false;
    }

    public void Initialize()
    {
        AllExportColumns =
        [
            new RowColumn
            {
                ColumnValueType = ColumnValueType.String,
                Header = a.bj.쓠쓷(),
                Visible = true,
                ReadOnly = true
            }
        ];
        IsHidden = true;
    }

    public IEnumerable<ExporterCell> GetCells(int index)
    {
        List<ExporterCell> list = [];
        // There is only one column, so each row yields one cell, or none if that column has been
        // made invisible.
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
        return Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(dt).ToString(DateTimePattern, Core.Instance.TimeUtils.CultureInfo);
    }

    private string BuildDateTimePattern(bool withTicks)
    {
        // Short date pattern, a separator string, then the long time pattern, all from the same
        // culture.
        string text = Core.Instance.TimeUtils.CultureInfo.DateTimeFormat.ShortDatePattern + a.bj.쓢쒿() + Core.Instance.TimeUtils.CultureInfo.DateTimeFormat.LongTimePattern;
        if (withTicks)
        {
            // With ticks, the time part of the pattern is rewritten by a regex replacement before
            // use.
            text = Regex.Replace(text, a.bj.쓠쓵(), a.bj.쓠쒢());
        }

        return text;
    }
}
