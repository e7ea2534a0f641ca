/*
 * Turns one trading signal into a table row of sixteen columns, with a raw value for each cell
 * and, on request, a display string. The static column list fixes the header, comparison type and
 * visibility of each column. Its order defines the column index that GetCellValue switches on and
 * that the widget uses for colouring and buttons. Several cells are computed at read time, so a
 * row shows new values whenever the table asks for them again.
 */
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.BusinessLayer.Utils.Extensions;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace TradingSignalsPanel
{
    class TradingSignalItemRow:TableItem
    {
        /// <summary>
        /// Shared by every row; the Published, Updated, Expires and Source columns are defined but
        /// hidden.
        /// </summary>
        static readonly List<TableColumnDefinition> columnsDefinition = new List<TableColumnDefinition>
        {
            new TableColumnDefinition(loc.key("Ticker"), TableComparingType.String, 70, true){Width = 30},
            new TableColumnDefinition(loc.key("Side"), TableComparingType.String, 70, true){Width = 15},
            new TableColumnDefinition(loc.key("Entry"), TableComparingType.Double, 70, true){Width = 30},
            new TableColumnDefinition(loc.key("Target"), TableComparingType.Double, 70, true){Width = 30},
            new TableColumnDefinition(loc.key("Stop"), TableComparingType.Double, 70, true){Width = 30},
            new TableColumnDefinition(loc.key("Confidence"), TableComparingType.Double, 70, true){Width = 30},
            new TableColumnDefinition(loc.key("Profitability"), TableComparingType.Double, 70, true){Width = 30},
            new TableColumnDefinition(loc.key("Status"), TableComparingType.String, 70, true){Width = 30},
            new TableColumnDefinition(loc.key("Close"), TableComparingType.String, 70, true){Width = 30},
            new TableColumnDefinition(loc.key("Published"), TableComparingType.DateTime, 70, true){Width = 30, Visible=false},
            new TableColumnDefinition(loc.key("Updated"), TableComparingType.DateTime, 70, true){Width=30, Visible=false},
            new TableColumnDefinition(loc.key("Expires"), TableComparingType.DateTime, 70, true){Width=30, Visible=false},
            new TableColumnDefinition(loc.key("Time"), TableComparingType.DateTime, 70, true){Width=30},
            new TableColumnDefinition(loc.key("Duration"), TableComparingType.String, 70, true){Width=30},
            new TableColumnDefinition(loc.key("Source"), TableComparingType.String, 70, true){Width=30,Visible=false},
            new TableColumnDefinition(loc.key("Open"), TableComparingType.String, 70, true){Width=30}


        };

        readonly TradingSignal signal;

        public TradingSignalItemRow()
        {

        }

        public TradingSignalItemRow(TradingSignal signal)
        {
            this.signal = signal;
            // Setting DataObject lets command handlers recover the TradingSignal from a clicked
            // row.
            DataObject = this.signal;
        }

        public override (object, string) GetCellValue(int columnIndex, bool requireFormattedValue = true)
        {
            string formattedValue = null;

            // Column 0 shows the ticker, or the root when the ticker is null, and indexes outside
            // 0 to 15 give null.
            var value = columnIndex switch
            {
                0 => (object)signal.Ticker??signal.Root,
                1 => signal.Side,
                2 => signal.EntryPrice,
                3 => signal.TargetPrice,
                4 => signal.StopPrice,
                5 => signal.Confidence,
                6 => signal.Profitability,
                7 => signal.Status,
                8 => loc._("Close"),
                9 => signal.Published,
                10 => signal.Updated,
                11 => signal.ExpiresAt,
                12 => signal.ExpiresAt,
                13 => signal.Duration,
                14 => signal.Source,
                15 => loc._("Open"),
                _ => null
            };

            // A null raw value formats as the localized "Undefined"; otherwise the string depends
            // on the column.
            if (requireFormattedValue)
            {
                // Confidence uses one decimal place and Profitability two, in the current culture,
                // so 0.856 shows as 0.9 and 3.14159 as 3.14. Side, Status and the two button
                // labels are upper-cased. Published, Updated and Expires are treated as UTC and
                // converted to the selected time zone. Column 12 holds ExpiresAt as its raw value
                // but displays the span from now until expiry, passed through ToReadable, and that
                // span becomes negative once the signal has expired.
                if (value == null)
                    formattedValue = loc._("Undefined");
                else
                    formattedValue = columnIndex switch
                    {

                        1 => value.ToString()?.ToUpperInvariant(),
                        5 => $"{value:F1}",
                        6 => $"{value:F2}",
                        7 => value.ToString()?.ToUpperInvariant(),
                        8 => value.ToString()?.ToUpperInvariant(),
                        9 => Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(signal.Published).ToString(),
                        10 => Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(signal.Updated).ToString(),
                        11 => Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(signal.ExpiresAt).ToString(),
                        12 => (signal.ExpiresAt - Core.Instance.TimeUtils.DateTimeUtcNow).ToReadable(),
                        15 => value.ToString()?.ToUpperInvariant(),
                        _ => value.ToString()
                    };
            }

            // The raw value is returned alongside the text, and formattedValue stays null when no
            // formatting was requested.
            return (value, formattedValue);
        }

        public override List<TableColumnDefinition> ColumnsDefinition => columnsDefinition;
    }
}
