namespace WatchlistPanel
{
    using System;
    using System.Collections.Generic;

    using TradingPlatform.BusinessLayer;
    using TradingPlatform.PresentationLayer.Renderers.Table;

    /// <summary>
    /// Represents a column within a watchlist table that displays indicator values.
    /// </summary>
    internal class IndicatorColumn : 쓖쓩
    {
        #region Fields & Properties

        internal readonly int PlotIndex;
        private readonly string columnText;
        private int offsetValue;
        private bool roundValue;

        /// <summary>
        /// Offset from the last bar of the symbol.
        /// </summary>
        public int Offset { get => offsetValue; set => offsetValue = value; }

        /// <summary>
        /// Indicates whether to round the last value.
        /// </summary>
        public override bool RoundValue { get => roundValue; set => roundValue = value; }

        protected override string Title => 쓢쒄쒆.ShortName + a.z.쓢쓇() + columnText;

        #endregion

        #region Lifecycle

        /// <summary>
        /// Initializes a new instance of the <see cref="IndicatorColumn"/> class.
        /// </summary>
        /// <param name="name">Name of the column.</param>
        /// <param name="table">Table, where the column will be added.</param>
        /// <param name="indicator">Description of an indicator associated with the column.</param>
        /// <param name="plotIndex">Index of an indicator plot to represent as column values.</param>
        /// <param name="text">Text representing the column.</param>
        /// <param name="data">Data to save the column.</param>
        /// <param name="manager">Indicator holder, to which the column belongs.</param>
        public IndicatorColumn(string name, Table table, IndicatorDescriptor indicator, int plotIndex, string text, 쓖쒴 data, IndicatorHolder manager) :
            base(name, table, indicator, data, manager)
        {
            RoundValue = true;
            SortRule = AdvancedDataGridViewTextBoxColumnSortRule.Numeric;

            PlotIndex = plotIndex;
            columnText = text;

            ColumnDefinition =
                new TableColumnDefinition(a.z.쓢쒚(), TableComparingType.Double, 70, true, false)
                    { lsIndicatorColumn = true };

            AdditionalSettings = new ColumnSettings
            {
                Column = this,
            };

            쒹();
        }

        #endregion

        #region Methods

        public override (object Value, string FormattedValue) GetCellValue(TableRow row, bool RequireFormattedValue = true, int offset = -1)
        {
            // -1 means the caller passed no offset, so the column's own Offset is used.
            if (offset == -1)
                offset = Offset;

            var symbol = ((쓖쒆)row.item).CurrentSymbol;

            // Deleted symbols show an empty cell with NaN as the value.
            if (symbol.State == BusinessObjectState.Deleted)
                return (double.NaN, string.Empty);

            var value = 쓢쒄쒱.쒵(쓢쒄쒆, symbol, PlotIndex, RequireFormattedValue, offset, RoundValue);

            return (value.Value, value.FormattedValue);
        }

        private class ColumnSettings : ICustomizable
        {
            #region Properties

            public IndicatorColumn Column { get; set; }

            public IList<SettingItem> Settings
            {
                get
                {
                    IList<SettingItem> settings = new List<SettingItem>();

                    // Offset counts bars back from the last one and cannot go below zero.
                    settings.Add(new SettingItemInteger(a.z.쓀쓢(), Column.Offset, 0)
                    {
                        Minimum = 0,
                        Text = loc._(a.z.쓀쓀(), null, a.z.쓀쓴()),
                    });

                    settings.Add(new SettingItemBoolean(a.z.쓀쒇(), Column.RoundValue, 2)
                    {
                        Text = loc._(a.z.쓀쑻(), null, a.z.쓀쓴()),
                    });

                    return settings;
                }
                set
                {
                    // Items are looked up by path and applied only when present with the expected
                    // type, so a partial list leaves the other value unchanged.
                    if (value.GetItemByPath(a.z.쓀쓢()) is SettingItemInteger offsetItem)
                        Column.Offset = (int)offsetItem.Value;
                    if (value.GetItemByPath(a.z.쓀쒇()) is SettingItemBoolean roundValueItem)
                        Column.RoundValue = (bool)roundValueItem.Value;
                }
            }
            #endregion
        }
        #endregion
    }
}
