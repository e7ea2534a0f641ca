/*
 * Collects per-trade performance points into chart series and turns them into an export table.
 * Push appends one point to an index-based X series and, in step, to the trade result, returns and
 * drawdown series, so all four grow together. ClearData empties all four together and restarts the
 * index. ChartFormattedValuesSeries groups the same series instances that the public properties
 * expose, so filling them through Push also fills the chart holder. Export walks the X series and
 * builds one row per point, with the timestamp first and then the three values.
 */
namespace AccountPerformancePanel;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Exporting;
using TradingPlatform.PresentationLayer.Renderers.Chart;

internal class AccountPerformanceCalculator
{
    public ChartFormattedValuesSeries ChartFormattedValuesSeries { get; private set;}
    public ChartsData XSerie { get; private set;}
    public ChartDataSerie TradeResultSerie { get; private set;}
    public ChartDataSerie ReturnsSerie { get; private set;}
    public ChartDataSerie DrawdownSerie { get; private set;}
    /// <summary>
    /// True once at least one point has been pushed since the last ClearData.
    /// </summary>
    public bool IsInitialized => XSerie.Data.Any();

    /// <summary>
    /// Next X position. Each Push uses it and then advances it, so points sit at 0, 1, 2 and so on,
    /// whatever the time gaps between trades.
    /// </summary>
    private int _iterator;

    public AccountPerformanceCalculator()
    {
        // Each assignment inside the initializer both sets the property and adds that same
        // instance to Series. The X series therefore comes first, followed by result, returns and
        // drawdown.
        ChartFormattedValuesSeries = new ChartFormattedValuesSeries
        {
            Series =
            {
                (XSerie = new ChartsData()),
                (TradeResultSerie = new ChartDataSerie()
                {
                    Color = Color.FromArgb(55, 219, 186),                    
                }),
                (ReturnsSerie = new ChartDataSerie()
                {
                    Color = Color.Green
                }),
                (DrawdownSerie = new ChartDataSerie()
                {
                    Color = Color.Yellow
                })
            }
        };
    }

    internal void ClearData()
    {
        // Resetting the counter makes X positions start again at 0 after a clear.
        _iterator = 0;
        
        XSerie.StrData.Clear();
        XSerie.DateTimeData.Clear();
        XSerie.Data.Clear();
        TradeResultSerie.Data.Clear();
        ReturnsSerie.Data.Clear();
        DrawdownSerie.Data.Clear();
    }
    
    internal void Push(DateTime openTime, double result, double returns, double drawdown)
    {
        // The raw open time goes to DateTimeData while the label uses the converted time. Exports
        // therefore carry the unconverted value, and the label shows the selected zone.
        DateTime time = openTime.ToSelectedTimeZone();
        XSerie.DateTimeData.Add(openTime);
        XSerie.StrData.Add(time.ToShortDateString() + " - " + time.ToLongTimeString());
        XSerie.Data.Add(_iterator++);
        TradeResultSerie.Data.Add(result);
        ReturnsSerie.Data.Add(returns);
        DrawdownSerie.Data.Add(drawdown);
    }

    internal ExporterData Export()
    {
        ExporterData charts = new();

        charts.Columns.Add(new ExporterColumn {ColumnValueType = ColumnValueType.Time, Header = "Time", Visible = true});

        charts.Columns.Add(new ExporterColumn {ColumnValueType = ColumnValueType.Text, Header = "Trade Result", Visible = true});
        charts.Columns.Add(new ExporterColumn {ColumnValueType = ColumnValueType.Text, Header = "Returns", Visible = true});
        charts.Columns.Add(new ExporterColumn {ColumnValueType = ColumnValueType.Text, Header = "Drawdown", Visible = true});

        int count = XSerie.Data.Count;
        for (int i = 0; i < count; i++)
        {
            ExporterRow chartRow = new();
            // Each series is checked on its own, so a shorter series leaves its cell out of that
            // row instead of indexing past its end. The X check holds for every i in this loop.
            if (XSerie.Data.Count > i)
                chartRow.Cells.Add(new ExporterCell {Value = XSerie.DateTimeData[i]});
            if (TradeResultSerie.Data.Count > i)
                chartRow.Cells.Add(new ExporterCell {Value = TradeResultSerie.Data[i]});
            if (ReturnsSerie.Data.Count > i)
                chartRow.Cells.Add(new ExporterCell {Value = ReturnsSerie.Data[i]});
            if (DrawdownSerie.Data.Count > i)
                chartRow.Cells.Add(new ExporterCell {Value = DrawdownSerie.Data[i]});

            // A row that ends up with no cells is not added.
            if (chartRow.Cells.Count > 0)
                charts.Rows.Add(chartRow);
        }

        return charts;
    }
}

/// <summary>
/// X-axis item that keeps a trade timestamp for each point next to the base item's data.
/// </summary>
internal class ChartsData : TerceraChartFormattedValuesSeriesItem
{
    public List<DateTime> DateTimeData { get; set; }

    public ChartsData() 
    { 
        DateTimeData = [];
    }

    public override void UpdateDataFromSerie(ChartDataSerie serie)
    {
        base.UpdateDataFromSerie(serie);                    
        // Appends only the timestamps beyond this item's current count. For example, 3 held and 5
        // in the source gives GetRange(3, 2). The source must hold at least as many timestamps as
        // this item, or GetRange receives a negative count and throws.
        if (serie is ChartsData charts)
            DateTimeData.AddRange(charts.DateTimeData.GetRange(DateTimeData.Count, charts.DateTimeData.Count - DateTimeData.Count));
    }
}
