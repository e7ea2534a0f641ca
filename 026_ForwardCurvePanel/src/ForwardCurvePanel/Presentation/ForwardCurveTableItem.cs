/*
 * Describes one row of a wide grid: an index column followed by 350 text columns. All rows share
 * one static list of column definitions, built once. Each row keeps its own string buffer, which
 * is filled from outside, and GetCellValue reads cells out of it.
 */
using System;
using System.Collections.Generic;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace ForwardCurvePanel.Presentation
{
    public class ForwardCurveTableItem : TableItem
    {
        /// <summary>
        /// Sets both the number of data columns and the length of each row's buffer.
        /// </summary>
        public const int BUFFER_SIZE = 350;
        public const int PREFERED_COLUMN_WIDTH = 80;

        public int Index { get; private set; }

        /// <summary>
        /// Static and shared by every row, so a change to a definition affects all tables that use
        /// this item.
        /// </summary>
        private static List<TableColumnDefinition> tableColumnsDefinition = new List<TableColumnDefinition>();

        /// <summary>
        /// Adds the index column first, then data columns headed 0 to 349, for 351 entries. The
        /// index column's width of 70 is then overridden to 200.
        /// </summary>
        static ForwardCurveTableItem()
        {
            TableColumnDefinition indexColumn = new TableColumnDefinition(
                            columnText: Language.ColumnIndex,
                            tableComparingType: TableComparingType.Int,
                            tableColumnWidth: 70,
                            tableVisibleColumnWidth: true,
                            minimizable: false);

            tableColumnsDefinition.Add(indexColumn);

            for (int i = 0; i < BUFFER_SIZE; i++)
            {
                TableColumnDefinition dataColumn = new TableColumnDefinition(
                                columnText: i.ToString(),
                                tableComparingType: TableComparingType.String,
                                tableColumnWidth: PREFERED_COLUMN_WIDTH,
                                tableVisibleColumnWidth: true,
                                minimizable: false);

                tableColumnsDefinition.Add(dataColumn);
            }
            tableColumnsDefinition[0].Width = 200;
        }

        public override List<TableColumnDefinition> ColumnsDefinition
        { 
               get => tableColumnsDefinition; 
        }      

        /// <summary>
        /// Entries are null until assigned, so unfilled cells return null text.
        /// </summary>
        public string[] BufferValue = new string[BUFFER_SIZE];

        public ForwardCurveTableItem(int index)
        {
            Index = index;
        }

        /// <summary>
        /// Column 0 returns the index as both value and text. Column k returns BufferValue[k] as
        /// both value and display. Indices outside 0 to 349, such as 350, return an empty string.
        /// </summary>
        public override (object, string) GetCellValue(int columnIndex, bool RequireFormattedValue = true)
        {
            if (columnIndex == 0)
                return (Index, Index.ToString());

            string s = String.Empty;
            if (columnIndex >= 0 && columnIndex < BUFFER_SIZE)
            {
                s = BufferValue[columnIndex];
            }

            return (s, s);
        }
    }
}
