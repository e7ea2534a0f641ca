// Stand-in for the trading platform's API: an element that the user can show, hide and order in a visual settings list,
// known by its id.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface IVisualPriority
    {
        string Id { get; }
    }
}
