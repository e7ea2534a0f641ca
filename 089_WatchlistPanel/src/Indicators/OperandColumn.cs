/*
 * Defines a table column that shows precomputed values for one operand, looked up by symbol id
 * from a dictionary given at construction. Text forms are computed once up front, and the column's
 * type and sort rule are chosen from those values.
 */
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins.WatchlistPanel;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace WatchlistPanel.Indicators
{
    internal class OperandColumn : TradingPlatform.PresentationLayer.Renderers.Table.TableColumnCustom
    {
        private readonly string operandName;
        private readonly IDictionary<string, object> rawValues;
        private readonly IDictionary<string, string> formattedValues;
        public string OperandName
        {
            get
            {
                return this.operandName;
            }
        }
        public OperandColumn(Table table, string operandName, IDictionary<string, object> rawValues)
            : base(table)
        {
            this.formattedValues = new Dictionary<string, string>();
            // The random suffix keeps keys distinct when several columns share an operand name;
            // the visible header is the plain name.
            this.HeaderKey = operandName + ":" + Guid.NewGuid();
            this.operandName = operandName;
            this.rawValues = rawValues;
            // The flag is overwritten on each entry, so only the last value in enumeration order
            // decides between numeric and string typing.
            bool flag = false;
            foreach (KeyValuePair<string, object> current in rawValues)
            {
                if (current.Value is double)
                {
                    double num = (double)current.Value;
                    // Finite doubles are formatted through decimal to avoid exponent notation,
                    // e.g. 1E-07 becomes 0.0000001; NaN and infinities skip the cast because
                    // decimal cannot hold them.
                    this.formattedValues[current.Key] = double.IsNaN(num) || double.IsInfinity(num) ? num.ToString() : ((decimal)num).ToString();
                    flag = true;
                }
                else
                {
                    this.formattedValues[current.Key] = current.Value.ToString();
                    flag = false;
                }
            }
            if (flag)
            {
                base.ColumnDefinition.ColumnType = TableComparingType.Double;
                this.SortRule = AdvancedDataGridViewTextBoxColumnSortRule.Numeric;
            }
            else
            {
                base.ColumnDefinition.ColumnType = TableComparingType.String;
                this.SortRule = AdvancedDataGridViewTextBoxColumnSortRule.Custom;
            }
            this.HeaderText = operandName;
        }
        public override ValueTuple<object, string> GetCellValue(TableRow row, bool RequireFormattedValue = true, int offset = 0)
        {
            Symbol currentSymbol = ((WatchlistTableItem)row.item).CurrentSymbol;
            object value;
            string formattedValue;
            // Symbols missing from either dictionary show NaN with empty text.
            if (this.rawValues.TryGetValue(currentSymbol.Id, out value) && this.formattedValues.TryGetValue(currentSymbol.Id, out formattedValue))
            {
                return new ValueTuple<object, string>(value, formattedValue);
            }
            return new ValueTuple<object, string>(double.NaN, string.Empty);
        }
    }
}
