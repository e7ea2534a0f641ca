// Stand-in for the trading platform's API: an item inserted into the toolbar at a position (at the end when the position
// is out of range).
namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public partial class ToolBarRenderer
    {
        public T InsertItem<T>(T item, int index)
            where T : ToolBarRendererBaseItem
        {
            if (index < 0 || index > this.Items.Count)
                return this.AddItem(item);
            this.Items.Insert(index, item);
            item.parentToolbar = this;
            this.BGisDirty();
            return item;
        }
    }
}
