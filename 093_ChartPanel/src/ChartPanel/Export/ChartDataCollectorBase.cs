using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Exporting;
using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace ChartPanel.Internal
{
    /// <summary>
    /// The base of the collectors whose columns are values of the chart's main series (each column's ValueKey is the
    /// PriceType read for its cells); hidden columns add no cell (defined nowhere in the repo; written from its callers).
    /// </summary>
    internal abstract class ChartDataCollectorBase : global::ChartPanel.Export.IChartDataCollector
    {
        protected readonly Chart chart;

        protected ChartDataCollectorBase(Chart chart) => this.chart = chart;

        public abstract string Name { get; }

        public IList<ExporterColumn> AllExportColumns { get; protected set; } = new List<ExporterColumn>();

        public bool IsHidden { get; protected set; }

        public abstract void Initialize();

        public IEnumerable<ExporterCell> GetCells(int index)
        {
            var cells = new List<ExporterCell>();
            foreach (var column in this.AllExportColumns)
            {
                if (!column.Visible || column is not RowColumn { ValueKey: PriceType priceType })
                    continue;
                double value = this.chart.MainCashItemSeries.CashItem[index, priceType];
                cells.Add(new ExporterCell { Value = value, FormattedValue = value.ToString() });
            }
            return cells;
        }
    }
}
