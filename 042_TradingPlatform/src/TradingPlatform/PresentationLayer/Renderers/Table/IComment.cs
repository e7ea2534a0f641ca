/*
 * A read-write comment string on an item.
 */
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public interface IComment
    {
        string Comment { get; set; }
    }
}
