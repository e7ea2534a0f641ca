/*
 * Defines a watchlist table column that shows one indicator output per symbol row, reading values
 * from a shared IndicatorValueCache keyed by indicator, symbol and input name. The constructor
 * picks the column's data type and sort rule from a ComparingType, then builds the header from the
 * indicator's short name and an input postfix.
 */
using System;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Table;
using WatchlistPanel;

namespace WatchlistPanel.Indicators
{
    internal class IndicatorColumn : IndicatorColumnBase
    {
        internal string originalInput;
        private string inputPostfix;
        /// <summary>
        /// Built from the indicator's short name and the postfix, e.g. "SMA" and "Close" give "SMA:
        /// Close"; the base class re-reads it whenever indicator parameters change.
        /// </summary>
        protected override string Title
        {
            get
            {
                return this.Indicator.ShortName + ": " + this.inputPostfix;
            }
        }
        public IndicatorColumn(string columnName, string originalInput, string inputPostfix, ComparingType comparingType, Table table, IndicatorData comparersContainer, IndicatorValueCache cache, IndicatorTradingSystem tradingSystem)
            : base(columnName, table, comparersContainer, cache, tradingSystem)
        {
            // String and DateTime share text sorting with the custom rule, Boolean uses the
            // context rule, and the numeric kinds sort numerically; a value outside these cases
            // leaves ColumnDefinition as the base class set it.
            switch (comparingType)
            {
                case ComparingType.String:
                case ComparingType.DateTime:
                    this.SortRule = AdvancedDataGridViewTextBoxColumnSortRule.Custom;
                    base.ColumnDefinition = new TableColumnDefinition("Signal", TableComparingType.String, 70, true, false)
                    {
                        lsIndicatorColumn = true
                    };
                    break;
                case ComparingType.Integer:
                    this.SortRule = AdvancedDataGridViewTextBoxColumnSortRule.Numeric;
                    base.ColumnDefinition = new TableColumnDefinition("Signal", TableComparingType.Integer, 70, true, false)
                    {
                        lsIndicatorColumn = true
                    };
                    break;
                case ComparingType.Double:
                    this.SortRule = AdvancedDataGridViewTextBoxColumnSortRule.Numeric;
                    base.ColumnDefinition = new TableColumnDefinition("Signal", TableComparingType.Double, 70, true, false)
                    {
                        lsIndicatorColumn = true
                    };
                    break;
                case ComparingType.Time:
                    this.SortRule = AdvancedDataGridViewTextBoxColumnSortRule.Numeric;
                    base.ColumnDefinition = new TableColumnDefinition("Signal", TableComparingType.Time, 70, true, false)
                    {
                        lsIndicatorColumn = true
                    };
                    break;
                case ComparingType.Boolean:
                    this.SortRule = AdvancedDataGridViewTextBoxColumnSortRule.Context;
                    base.ColumnDefinition = new TableColumnDefinition("Signal", TableComparingType.Context, 70, true, false)
                    {
                        lsIndicatorColumn = true
                    };
                    break;
            }
            this.originalInput = originalInput;
            this.inputPostfix = inputPostfix;
            // Called only after both strings are stored, because Title reads inputPostfix.
            this.UpdateTitle();
        }
        public override ValueTuple<object, string> GetCellValue(TableRow row, bool RequireFormattedValue = true, int offset = -1)
        {
            // -1 means the caller gave no offset, so the column's own Offset is used instead.
            if (offset == -1)
            {
                offset = this.Offset;
            }
            // Rows must hold a WatchlistTableItem; a fake symbol yields a placeholder object with
            // empty text instead of a cache lookup.
            Symbol currentSymbol = ((WatchlistTableItem)row.item).CurrentSymbol;
            if (currentSymbol.State == BusinessObjectState.Fake)
            {
                return new ValueTuple<object, string>(new object(), string.Empty);
            }
            // The original input name, not the display postfix, selects the value inside the
            // cache.
            ValueProvider valueProvider = this.cache.GetValueProvider(this.Indicator, currentSymbol, this.originalInput);
            return new ValueTuple<object, string>(valueProvider.Value, valueProvider.FormattedValue);
        }
    }
}
