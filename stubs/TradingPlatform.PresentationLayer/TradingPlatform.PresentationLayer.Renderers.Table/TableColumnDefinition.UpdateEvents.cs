// Stand-in for the trading platform's API: a column that names the updates of its items it follows.
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableColumnDefinition
    {
        public TableColumnDefinition(string name, TableComparingType comparingType, TableUpdateEventType tableUpdateEventTypes, int width = 100, bool visible = true)
            : this(name, comparingType, width, visible) => this.TableUpdateEventTypes = tableUpdateEventTypes;

        public TableUpdateEventType TableUpdateEventTypes { get; set; }
    }
}
