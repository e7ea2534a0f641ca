/*
 * Shows one logger event as a row of a three-column table: date, type and event text. GetCellValue
 * gives the table a raw value for sorting together with the text to display.
 */
using System.Collections.Generic;
using System.Globalization;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace OrderPlacingStrategiesPanel
{
    internal sealed class LoggerEventTableItem : TableItem
    {
        private readonly LoggerEvent loggerEvent;

        /// <summary>
        /// One static list serves every row. Each column compares by its own type (date or text)
        /// and gets its width share.
        /// </summary>
        private static readonly List<TableColumnDefinition> columns = new()
        {
            new TableColumnDefinition(loc.key(Strings.TABLE_COLUMN_DATETIME), TableComparingType.DateTime, 20, true, false),
            new TableColumnDefinition(loc.key(Strings.TABLE_COLUMN_TYPE), TableComparingType.Text, 10, true, false),
            new TableColumnDefinition(loc.key(Strings.TABLE_COLUMN_EVENT), TableComparingType.Text, 90, true, false)
        };

        public override List<TableColumnDefinition> ColumnsDefinition => columns;

        public LoggerEventTableItem()
        {
        }

        /// <summary>
        /// The parameterless constructor leaves loggerEvent null, so only rows built through this
        /// constructor can answer GetCellValue.
        /// </summary>
        public LoggerEventTableItem(LoggerEvent loggerEvent)
        {
            this.loggerEvent = loggerEvent;
        }

        public override (object, string) GetCellValue(int columnIndex, bool RequireFormattedValue = true)
        {
            string formattedValue = null;
            object value = null;

            switch (columnIndex)
            {
                case 0:
                    value = this.loggerEvent.Date;
                    // The raw value stays the stored date, while the shown text is converted to
                    // the selected time zone and printed with milliseconds.
                    formattedValue = Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(this.loggerEvent.Date).ToString(Strings.SHORT_DATE_LONG_TIME_WITH_MS, CultureInfo.DefaultThreadCurrentUICulture);
                    break;
                case 1:
                    value = this.loggerEvent.Type;
                    break;
                case 2:
                    value = this.loggerEvent.Event;
                    break;
            }

            // Columns other than the date take their text from ToString. An unknown index leaves
            // both parts null.
            if (RequireFormattedValue && formattedValue == null && value != null)
                formattedValue = value.ToString();

            return new(value, formattedValue);
        }
    }
}
