using OptimizePanel.Resources;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace QUAREVIA.VolumetricCostStrategy
{
    /// <summary>
    /// The metric.
    /// </summary>
    internal sealed class Metric : TableItem
    {
        /// <summary>
        /// The metric for display
        /// </summary>
        private readonly StrategyMetric _metric;

        /// <summary>
        /// Initializes a new instance of the <see cref="Metric"/> class.
        /// </summary>
        public Metric()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Metric"/> class.
        /// </summary>
        /// <param name="metric">The metric.</param>
        public Metric(StrategyMetric metric)
            : this()
        {
            // The parameterless constructor leaves the metric null, and GetCellValue then throws
            // on any column.
            _metric = metric;
        }

        /// <summary>
        /// The columns definition
        /// </summary>
        public override System.Collections.Generic.List<TableColumnDefinition> ColumnsDefinition => new System.Collections.Generic.List<TableColumnDefinition>
        {
            new TableColumnDefinition(loc.key(OptimizationStrings.Metric), TableComparingType.String, 70),
            new TableColumnDefinition(loc.key(OptimizationStrings.Value), TableComparingType.String, 70),
        };

        /// <summary>
        /// Gets the cell value.
        /// </summary>
        /// <param name="columnIndex">Index of the column.</param>
        /// <param name="RequireFormattedValue">The require formatted value.</param>
        /// <returns>The tuple of value and its string representation.</returns>
        public override (object, string) GetCellValue(int columnIndex, bool RequireFormattedValue = true)
        {
            string formattedValue = null;
            object value = null;

            // Column 0 shows the metric name and column 1 its preformatted value, matching the two
            // column definitions; any other index yields a null value.
            switch (columnIndex)
            {
                case 0:
                    value = _metric.Name;
                    break;
                case 1:
                    value = _metric.FormattedValue;
                    break;
            }

            // When no formatted text was set, it falls back to ToString of the value; a null value
            // stays unformatted.
            if (RequireFormattedValue && formattedValue is null && value is not null)
            {
                formattedValue = value.ToString();
            }

            return (value, formattedValue);
        }
    }
}
