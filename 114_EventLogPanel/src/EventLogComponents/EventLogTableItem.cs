/*
 * Turns one application log event into a row for the platform's table renderer. One static list of
 * five column definitions is shared by every row. GetCellValue maps a column index to the event's
 * field and returns a raw value for sorting together with the text shown in the cell.
 */
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Table;
using EncodedStrings;
using System.Collections.Generic;
using System;

namespace EventLogComponents
{
    internal class EventLogTableItem : TableItem
    {
        /// <summary>
        /// Shared by all rows. Entry order must match the indexes in GetCellValue: 0 is the date, 1
        /// the type, 2 the event, 3 the message and 4 the connection. Only the type column allows
        /// grouping, and the last column starts hidden.
        /// </summary>
        private static readonly List<TableColumnDefinition> columnsDefinition = new()
        {
            new TableColumnDefinition(loc.key(StringResources.쒵()), TableComparingType.NaturalText, 70, true, false) { HeaderToolTip = loc.key(StringResources.쓢()) },
            new TableColumnDefinition(loc.key(StringResources.쓀()), TableComparingType.String, 70, true, false)
            {
                HeaderToolTip = loc.key(StringResources.쓴()),
                AllowGrouping = true
            },
            new TableColumnDefinition(loc.key(StringResources.쒇()), TableComparingType.String, 70, true, false) { HeaderToolTip = loc.key(StringResources.쑻()) },
            new TableColumnDefinition(loc.key(StringResources.쒁()), TableComparingType.String, 70, true, false) { HeaderToolTip = loc.key(StringResources.쓺()), Width = 300 },
            new TableColumnDefinition(loc.key(StringResources.쓠()), TableComparingType.String, 70, true, false) { Visible = false, HeaderToolTip = loc.key(StringResources.쒤()) }
        };

        public override List<TableColumnDefinition> ColumnsDefinition => columnsDefinition;

        public EventLogTableItem() { }

        public EventLogTableItem(ApplicationLoggerEvent value)
        {
            DataObject = value;
        }

        /// <summary>
        /// Only column 0 builds its own display text, from the time converted to the selected time
        /// zone. The other columns fall back to ToString when formatted text is requested. A null
        /// value gives null text, and an index outside 0–4 returns (null, null).
        /// </summary>
        public override (object, string) GetCellValue(int columnIndex, bool RequireFormattedValue = true)
        {
            // Expects DataObject to hold an event, as set by the constructor that takes one.
            var data = (ApplicationLoggerEvent)DataObject;
            string formattedValue = null;
            object value = null;
            switch (columnIndex)
            {
                case 0:
                    {
                        var time = Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(data.Date);
                        value = time;
                        formattedValue = Core.Instance.TimeUtils.GetFormatedDateTime(time);
                    }
                    break;
                case 1: value = data.Type.GetDescription(); break;
                case 2: value = data.Event; break;
                case 3: value = data.Message; break;
                case 4: value = data.ConnectionName; break;
            }
            if (RequireFormattedValue && formattedValue == null && value != null)
                formattedValue = value.ToString();
            return (value, formattedValue);
        }
    }
}
