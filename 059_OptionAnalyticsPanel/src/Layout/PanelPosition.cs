/*
 * Holds where one panel sits in a grid (row, column and their spans) and the margins for the panel
 * and its toolbar. Row and RowSpan can be set by anyone, while the column, span and margin setters
 * are internal. PanelsLayoutSettings rewrites these values in place whenever panel visibility
 * changes.
 */
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;

namespace OptionAnalyticsPanel.Layout
{
    internal class PanelPosition
    {
        private int row;
        private int rowSpan;
        private int column;
        private int columnSpan;
        private NativeThickness margin;
        private NativeThickness toolbarMargin;

        public int Row { get { return row; } set { row = value; } }

        public int RowSpan { get { return rowSpan; } set { rowSpan = value; } }

        public int Column { get { return column; } internal set { column = value; } }


        public int ColumnSpan { get { return columnSpan; } internal set { columnSpan = value; } }

        public NativeThickness Margin { get { return margin; } internal set { margin = value; } }

        public NativeThickness ToolbarMargin { get { return toolbarMargin; } internal set { toolbarMargin = value; } }

     

    }

}
