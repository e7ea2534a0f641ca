// Stand-in for the trading platform's API: an item's id in its table (its object's unique id, else its own; the selection
// keeps ids) and its check mark.
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public abstract partial class TableItem
    {
        /// <summary>The unique id of the item's object, when it has one.</summary>
        public virtual string ItemId => (this.DataObject as TradingPlatform.BusinessLayer.IUniqueID)?.UniqueId ?? this.GetHashCode().ToString();

        public CheckState CheckedState { get; set; }
    }
}
