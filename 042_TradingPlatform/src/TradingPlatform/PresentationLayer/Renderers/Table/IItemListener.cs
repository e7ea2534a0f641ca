/*
 * A callback that receives a TableItem through updateItem.
 */
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public interface IItemListener
    {
        void updateItem(TableItem item);
    }
}
