// Stand-in for the trading platform's API: a column's header as the grid lays it out (its rectangle, the sorting glyph
// at its right, the check box at its left) and its tooltips.
using System;
using System.Drawing;
using TradingPlatform.BusinessLayer.Utils.QuickTable;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableColumn
    {
        private const int GlyphWidth = 12;

        public int index => this.Index;

        /// <summary>Where the header is drawn (set when the table lays its columns out).</summary>
        public Rectangle HeaderDisplayRect { get; set; }

        public Rectangle SortingRect => this.HeaderDisplayRect.IsEmpty ? Rectangle.Empty
            : new Rectangle(this.HeaderDisplayRect.Right - GlyphWidth, this.HeaderDisplayRect.Top, GlyphWidth, this.HeaderDisplayRect.Height);

        public bool ShowCheckBoxInHeader { get; set; }

        public Rectangle CheckBoxInHeaderRect => this.ShowCheckBoxInHeader && !this.HeaderDisplayRect.IsEmpty
            ? new Rectangle(this.HeaderDisplayRect.Left + 2, this.HeaderDisplayRect.Top + 3, GlyphWidth, GlyphWidth) : Rectangle.Empty;

        public CheckState CheckBoxInHeaderState { get; set; }

        public bool UseSorting { get; set; } = true;

        public string ToolTipHeaderText { get; set; }

        public string ToolTipCellText { get; set; }

        public QuickTableColumnRenderer QuickTableColumnRenderer { get; set; }

        /// <summary>Raised when the user opens the column's filter menu (where, on the screen).</summary>
        public event Action<TableColumn, Point> FilterMenuRequested;

        public void ShowFilterMenu(Point screenLocation) => this.FilterMenuRequested?.Invoke(this, screenLocation);
    }
}
