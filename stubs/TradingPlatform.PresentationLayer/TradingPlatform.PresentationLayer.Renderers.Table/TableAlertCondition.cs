// Stand-in for the trading platform's API: a condition on one column's cell: the cell compared with a value. The other
// numbers that its callers give are not used by the stand-in's filter.
using System;
using System.Globalization;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableAlertCondition : ConditionBase
    {
        public TableAlertCondition(int columnIndex, TableConditionType conditionType, string value, int valueType, int groupIndex, int logicType)
        {
            this.ColumnIndex = columnIndex;
            this.ConditionType = conditionType;
            this.Value = value;
        }

        public int ColumnIndex { get; }
        public TableConditionType ConditionType { get; }
        public string Value { get; }

        public override bool IsMet(TableRow row)
        {
            if (row.item == null || this.ColumnIndex < 0 || this.ColumnIndex >= row.Cells.Count)
                return false;
            object cell = row.Cells[this.ColumnIndex].Value;
            return cell is IConvertible && cell is not string && double.TryParse(this.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double number)
                ? Convert.ToDouble(cell, CultureInfo.InvariantCulture) == number
                : string.Equals(row.Cells[this.ColumnIndex].ToString(), this.Value, StringComparison.CurrentCultureIgnoreCase);
        }
    }
}
