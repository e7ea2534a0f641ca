/*
 * Adapts one CustomSessionsAssignment to a row of the sessions manager table. All rows share one
 * static list of nine column definitions, and the index constants name positions in that list, so
 * adding or reordering columns means updating both. GetCellValue maps a column index to a raw
 * value and, when asked, its text. It resolves the symbol through Core.Instance on each call and
 * substitutes a localized upper-case placeholder when the connection, exchange or symbol id is
 * empty.
 */
using CustomSessionsManagerScreen.CustomSessionsAssignmentScreen;
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace CustomSessionsManagerScreen.Misc
{
    public class CustomSessionsManagerTableItem : TableItem
    {
        public override List<TableColumnDefinition> ColumnsDefinition => _columnsDefinition;

        /// <summary>
        /// Every column sorts as a string and refreshes on item data changes. The columns differ
        /// only in header key and Width.
        /// </summary>
        private static readonly List<TableColumnDefinition> _columnsDefinition = new()
        {
            new TableColumnDefinition(loc.key(a.p.쒣()), TableComparingType.String, tableUpdateEventTypes: TableUpdateEventType.ItemDataChanged) { Width = 15 },
            new TableColumnDefinition(loc.key(a.p.쓲()), TableComparingType.String, tableUpdateEventTypes: TableUpdateEventType.ItemDataChanged) { Width = 30 },
            new TableColumnDefinition(loc.key(a.p.쓥()), TableComparingType.String, tableUpdateEventTypes: TableUpdateEventType.ItemDataChanged) { Width = 30 },
            new TableColumnDefinition(loc.key(a.p.쒺()), TableComparingType.String, tableUpdateEventTypes: TableUpdateEventType.ItemDataChanged) { Width = 30 },
            new TableColumnDefinition(loc.key(a.p.쒧()), TableComparingType.String, tableUpdateEventTypes: TableUpdateEventType.ItemDataChanged) { Width = 45 },
            new TableColumnDefinition(loc.key(a.p.쓚()), TableComparingType.String, tableUpdateEventTypes: TableUpdateEventType.ItemDataChanged) { Width = 30 },
            new TableColumnDefinition(loc.key(a.p.쓣()), TableComparingType.String, tableUpdateEventTypes: TableUpdateEventType.ItemDataChanged) { Width = 15 },
            new TableColumnDefinition(loc.key(a.p.쒭()), TableComparingType.String, tableUpdateEventTypes: TableUpdateEventType.ItemDataChanged) { Width = 15 },
            new TableColumnDefinition(loc.key(a.p.쓇()), TableComparingType.String, tableUpdateEventTypes: TableUpdateEventType.ItemDataChanged) { Width = 15 },
        };

        private readonly CustomSessionsAssignment _assignment;

        internal const int IsActiveColumn = 0;

        internal const int ConnectionColumn = 1;

        internal const int ExchangeColumn = 2;

        internal const int SymbolColumn = 3;

        internal const int SessionsContainerColumn = 4;

        internal const int StatusColumn = 5;

        /// <summary>
        /// Indexes six to eight have definitions but fall through to the default arm in
        /// GetCellValue, so their cells hold null.
        /// </summary>
        internal const int SixthColumn = 6;

        internal const int SeventhColumn = 7;

        internal const int EighthColumn = 8;

        /// <summary>
        /// Leaves _assignment null. Every arm reads through null-conditional access, so IsActive
        /// gives null, the id columns show the placeholder, and Status takes the text used when
        /// IsActive is not true.
        /// </summary>
        public CustomSessionsManagerTableItem() { }

        public CustomSessionsManagerTableItem(CustomSessionsAssignment assignment)
        {
            // Stored both as DataObject and in the private field that GetCellValue reads.
            DataObject = assignment;
            _assignment = assignment;
        }

        public override (object, string) GetCellValue(int columnIndex, bool requireFormattedValue = true)
        {
            string cellText = null;

            // Symbol lookups pass the assignment's connection id along with the symbol id. In the
            // Status arm a null IsActive counts as not active, since only true picks the first
            // text.
            object cellValue = columnIndex switch
            {
                IsActiveColumn => _assignment?.IsActive,
                ConnectionColumn => string.IsNullOrEmpty(_assignment?.ConnectionId) ? loc._(a.p.쒡(), (string)null, a.p.쒪()).ToUpperInvariant() : _assignment?.Connection, 
                ExchangeColumn => string.IsNullOrEmpty(_assignment?.ExchangeId) ? loc._(a.p.쒡(), (string)null, a.p.쒪()).ToUpperInvariant() : _assignment?.Exchange, 
                SymbolColumn => string.IsNullOrEmpty(_assignment?.SymbolId) ? loc._(a.p.쒡(), (string)null, a.p.쒪()).ToUpperInvariant() : Core.Instance.GetSymbol(new GetSymbolRequestParameters()
                {
                    SymbolId = _assignment?.SymbolId
                }, _assignment?.ConnectionId), 
                SessionsContainerColumn => _assignment?.SessionsContainer, 
                StatusColumn => _assignment?.IsActive == true ? loc._(a.p.쒣(), (string)null, a.p.쒪()) : loc._(a.p.쓟(), (string)null, a.p.쒪()), 
                _ => null,
            };

            if (requireFormattedValue)
            {
                // A null value, such as in columns six to eight, is shown as a fixed fallback
                // string. With requireFormattedValue false the text stays null.
                cellText = cellValue?.ToString() ?? a.p.쓆();
            }

            return (cellValue, cellText);
        }
    }
}
