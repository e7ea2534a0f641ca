/*
 * Presents one PatternResult as a row of ten columns in a platform table. ColumnsDefinition builds
 * the column headers from localized keys together with their sort types. GetCellValue returns, for
 * each column index, the raw value used for sorting and the text to show. When a case sets no
 * special text, the text is taken from the raw value. The Keep flag is row state held here rather
 * than in the result.
 */
using System;
using System.Collections.Generic;
using PriceActionPlugin.Patterns;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace PriceActionPlugin.PivotZones
{
    class QuaryTableRow : TableItem
    {
        public bool Keep { get; set; }

        /// <summary>
        /// A new list is built on every read. Its order must match the case indices in
        /// GetCellValue; for example, the fifth column sorts as DateTime and is case 4.
        /// </summary>
        public override List<TableColumnDefinition> ColumnsDefinition => new List<TableColumnDefinition>()
        {
            new TableColumnDefinition(loc.key(b.m.쒀()), TableComparingType.Text, 70, true, false),
            new TableColumnDefinition(loc.key(b.m.쒍()), TableComparingType.Text, 70, true, false),
            new TableColumnDefinition(loc.key(b.m.쑽()), TableComparingType.Text, 70, true, false),
            new TableColumnDefinition(loc.key(b.m.쓈()), TableComparingType.Text, 70, true, false),
            new TableColumnDefinition(loc.key(b.m.쓛()), TableComparingType.DateTime, 70, true, false),
            new TableColumnDefinition(loc.key(b.m.쓸()), TableComparingType.Numeric, 70, true, false),
            new TableColumnDefinition(loc.key(b.m.쒄()), TableComparingType.Text, 70, true, false),
            new TableColumnDefinition(loc.key(b.m.쒓()), TableComparingType.Numeric, 70, true, false),
            new TableColumnDefinition(loc.key(b.m.쒦()), TableComparingType.Numeric, 70, true, false),
            new TableColumnDefinition(loc.key(b.m.쓧()), TableComparingType.Text, 70, true, false),
        };

        private PatternResult patternResult;

        /// <summary>
        /// Column 1 tolerates a missing result or instrument and yields null. The other columns
        /// expect patternResult to be set through the one-argument constructor.
        /// </summary>
        public override (object, string) GetCellValue(int columnIndex, bool RequireFormattedValue = true)
        {
            string formattedValue = null;
            object value = null;
            switch (columnIndex)
            {
                case 0:
                    value = Keep;
                    break;
                case 1:
                    value = patternResult?.Instrument?.Name;
                    break;
                case 2:
                    value = patternResult.period.ToString();
                    break;
                case 3:
                    value = patternResult.PatternType.GetDescription();
                    break;
                case 4:
                    // A default DateTime shows an empty cell while the raw value is still used for
                    // sorting. Otherwise the UTC time is converted to the selected time zone and
                    // shown as a short date.
                    if (patternResult.DateTime == default)
                        formattedValue = string.Empty;
                    else
                    {
                        var time = Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(patternResult.DateTime);
                        formattedValue = time.ToShortDateString();
                    }
                    value = patternResult.DateTime;
                    break;
                case 5:
                    value = patternResult.ControlPoints;
                    break;
                case 6:
                    value = patternResult.ActionType.GetDescription();
                    break;
                case 7:
                    value = patternResult.PatternLength;
                    break;
                case 8:
                    value = patternResult.Age;
                    // Age 0, as in PatternResult.Empty or when no breakout was found, shows as a
                    // blank cell.
                    if (patternResult.Age == 0)
                        formattedValue = string.Empty;
                    break;
                case 9:
                    value = patternResult.Probability;
                    // A probability of 37 is shown as 37%.
                    formattedValue = patternResult.Probability.ToString() + "%";
                    break;
            }

            // An index outside 0–9 returns (null, null). With RequireFormattedValue false, the
            // text stays null unless a case set it.
            if (RequireFormattedValue && formattedValue is null && value != null)
                formattedValue = value.ToString();

            return (value, formattedValue);
        }

        public QuaryTableRow()
        {

        }

        public QuaryTableRow(PatternResult краткийРезультатРасчетаПаз)
        {
            this.patternResult = краткийРезультатРасчетаПаз;
            // The same result is also exposed to the table as DataObject.
            DataObject = краткийРезультатРасчетаПаз;
        }
    }
}
