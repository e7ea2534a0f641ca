/*
 * Defines two table row types for the panel: one shows a logged event as a date and its text, the
 * other shows a strategy metric as a name and a formatted value. Each declares two columns through
 * ColumnsDefinition. Each answers GetCellValue with a pair of the shown value and the string used
 * for comparing, switching on its own column index constants.
 */
namespace StrategyManagerPanel
{
    using System.Collections.Generic;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.PresentationLayer.Renderers.Table;

    internal sealed class StrategyLogItem : TableItem
    {
        /// <summary>
        /// Date column index
        /// </summary>
        public const int DATE_COLUMN_INDEX = 0;
        /// <summary>
        /// Event column index
        /// </summary>
        public const int EVENT_COLUMN_INDEX = 1;

        /// <summary>
        /// Set only by the constructor that takes an event. Rows built with the parameterless
        /// constructor keep it null, and GetCellValue reads it without a check.
        /// </summary>
        public LoggerEvent Log { get; private set; }

        public StrategyLogItem() : base()
        {

        }

        public StrategyLogItem(LoggerEvent log) : this()
        {
            this.Log = log;
        }

        
        public override List<TableColumnDefinition> ColumnsDefinition => new List<TableColumnDefinition>()
        {
            new TableColumnDefinition(loc.key("Date"), TableComparingType.DateTime, 070, true)
            {
                // Only the Date column gets an explicit Width; the Event column keeps the default.
                Width = 12
            },
            new TableColumnDefinition(loc.key("Event"), TableComparingType.String, 070, true),
        };

        public override (object, string) GetCellValue(int columnIndex, bool RequireFormattedValue = true)
        {
            object? value = null;
            string? ToCompare = null;

            switch (columnIndex)
            {
                case DATE_COLUMN_INDEX:
                    value = Log.Date;
                    // The cell keeps the raw Date as its value, while the comparison string is
                    // that date converted from UTC to the selected time zone and then formatted.
                    // This string is built whether or not RequireFormattedValue is set.
                    ToCompare = Core.Instance.TimeUtils.GetFormatedDateTime(Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(this.Log.Date));
                    break;

                case EVENT_COLUMN_INDEX:
                    value = Log.Event;
                    ToCompare = Log.Event;
                    break;
            }
            // An index with no matching case returns both parts as null.
            return (value, ToCompare);
        }
    }


    internal sealed class StrategyMetricItem : TableItem
    {
        /// <summary>
        /// Name column index
        /// </summary>
        public const int LENGTH_COLUMN_INDEX = 0;
        /// <summary>
        /// Value column index
        /// </summary>
        public const int VALUE_COLUMN_INDEX = 1;

        /// <summary>
        /// Assigned only by the metric constructor; the parameterless constructor leaves it null,
        /// and GetCellValue reads it without a check.
        /// </summary>
        private readonly StrategyMetric metrics;

        public StrategyMetricItem()
        {

        }

        public StrategyMetricItem(StrategyMetric metrics) : this()
        {
            this.metrics = metrics;
        }

        public override List<TableColumnDefinition> ColumnsDefinition => new List<TableColumnDefinition>()
        {
            new TableColumnDefinition(loc.key("Name"), TableComparingType.String, 070, true),
            new TableColumnDefinition(loc.key("Value"), TableComparingType.String, 070, true),
        };

        public override (object, string) GetCellValue(int columnIndex, bool RequireFormattedValue = true)
        {
            object? value = null;
            string? ToCompare = null;

            switch (columnIndex)
            {
                case LENGTH_COLUMN_INDEX:
                    value = metrics.Name;
                    ToCompare = metrics.Name;
                    break;

                case VALUE_COLUMN_INDEX:
                    // Both parts are the already formatted string, so this column compares as
                    // text, matching its String comparing type.
                    value = metrics.FormattedValue;
                    ToCompare = metrics.FormattedValue;
                    break;
            }
            return (value, ToCompare);
        }
    }
}
