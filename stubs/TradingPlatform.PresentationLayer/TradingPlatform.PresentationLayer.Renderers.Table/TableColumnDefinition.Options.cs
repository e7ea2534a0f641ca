// Stand-in for the trading platform's API: a column definition whose filter matches whole values only (fullMatch) and
// whose cells the user may or may not touch (click, drag).
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableColumnDefinition
    {
        public TableColumnDefinition(string name, TableComparingType comparingType, int width, bool fullMatch, bool touchable, bool visible = true)
            : this(name, comparingType, width, visible)
        {
            this.FullMatch = fullMatch;
            this.Touchable = touchable;
        }

        public bool FullMatch { get; set; }

        public bool Touchable { get; set; } = true;
    }
}
