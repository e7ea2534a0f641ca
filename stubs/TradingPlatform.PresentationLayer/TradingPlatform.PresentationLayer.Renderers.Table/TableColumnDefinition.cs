// Stand-in for the trading platform's API: a column that a table item declares (name, how it sorts, width, shown).
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableColumnDefinition
    {
        public TableColumnDefinition(string name, TableComparingType comparingType = TableComparingType.String, int width = 100, bool visible = true)
        {
            this.Name = name;
            this.ComparingType = comparingType;
            this.Width = width;
            this.Visible = visible;
        }

        public string Name { get; set; }
        public TableComparingType ComparingType { get; set; }
        public int Width { get; set; }
        public bool Visible { get; set; }
        public int MenuIndex { get; set; }
    }
}
