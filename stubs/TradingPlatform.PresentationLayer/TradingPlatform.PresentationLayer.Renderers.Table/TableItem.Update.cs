// Stand-in for the trading platform's API: an item's id (unique unless the item gives its own), and telling the row that shows it that its data changed.
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public abstract partial class TableItem
    {
        /// <summary>The row that shows the item (set when the table adds it).</summary>
        internal IItemListener Listener { get; set; }

        public virtual string ItemId { get; set; } = System.Guid.NewGuid().ToString("N");

        /// <summary>The item's data changed: its row reads its cells again.</summary>
        public virtual void OnUpdate() => this.Listener?.updateItem(this);
    }
}
