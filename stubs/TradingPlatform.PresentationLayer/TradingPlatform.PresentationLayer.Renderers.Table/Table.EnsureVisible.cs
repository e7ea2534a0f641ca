// Stand-in for the trading platform's API: the table scrolls so that a row is shown.
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class Table
    {
        public void EnsureVisibleRow(TableRow row)
        {
            int index = this.VisibleRows.IndexOf(row);
            if (index < 0)
                return;
            if (index < this.currentScroll)
                this.currentScroll = index;
            else if (index >= this.currentScroll + this.vertPageSize)
                this.currentScroll = index - this.vertPageSize + 1;
            this.CheckCurrentScrollBar();
            this.Redraw();
        }
    }
}
