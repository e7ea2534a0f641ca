// Stand-in for the trading platform's API: a column definition that says whether its cells can be filtered by and edited
// (the callers name the arguments as the properties are named).
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableColumnDefinition
    {
        public TableColumnDefinition(string Name, TableComparingType ComparingType, int Width, bool IsFilterable, bool IsEditable, string HeaderToolTip = null)
            : this(Name, ComparingType, Width)
        {
            this.IsFilterable = IsFilterable;
            this.IsEditable = IsEditable;
            this.HeaderToolTip = HeaderToolTip;
        }

        public bool IsFilterable { get; set; }

        public bool IsEditable { get; set; }
    }
}
