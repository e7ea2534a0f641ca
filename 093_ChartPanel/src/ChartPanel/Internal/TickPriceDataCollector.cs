/*
 * Builds tick price export columns for the chart's instrument on top of ChartDataCollectorBase.
 * Which columns appear depends on the history types the instrument allows for tick aggregation. If
 * bid/ask is allowed, it adds Bid and Ask columns, and if last is allowed, it adds a Last column,
 * so there are zero to three columns. Each column's ValueKey is the matching PriceType.
 */
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Exporting;
using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace ChartPanel.Internal;
internal class TickPriceDataCollector : ChartDataCollectorBase
{
    public override string Name => a.bj.쓠쒸();

    public TickPriceDataCollector(Chart chart)
        : base(chart)
    {
    }

    public override void Initialize()
    {
        // The list is replaced on every call, so calling Initialize again does not duplicate
        // columns. With no instrument the list stays empty.
        AllExportColumns = [];
        if (base.chart.Instrument == null)
        {
            return;
        }

        // A single BidAsk history type yields two columns, one for each side.
        if (base.chart.Instrument.HistoryMetadata.AllowedHistoryTypesHistoryAggregationTick.Contains(HistoryType.BidAsk))
        {
            AllExportColumns.Add(new RowColumn
            {
                ColumnValueType = ColumnValueType.IndicatorValue,
                Header = HistoryType.Bid.GetDescription(),
                Visible = true,
                ValueKey = PriceType.Bid
            });
            AllExportColumns.Add(new RowColumn
            {
                ColumnValueType = ColumnValueType.IndicatorValue,
                Header = HistoryType.Ask.GetDescription(),
                Visible = true,
                ValueKey = PriceType.Ask
            });
        }

        if (base.chart.Instrument.HistoryMetadata.AllowedHistoryTypesHistoryAggregationTick.Contains(HistoryType.Last))
        {
            AllExportColumns.Add(new RowColumn
            {
                ColumnValueType = ColumnValueType.IndicatorValue,
                Header = HistoryType.Last.GetDescription(),
                Visible = true,
                ValueKey = PriceType.Last
            });
        }
    }
}
