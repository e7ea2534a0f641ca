// Stand-in for the trading platform's API: how the DOM surface sizes a trade's marker: by its size against the largest
// trade shown (Delta), or against a size the user gives (Custom).
namespace TradingPlatform.PresentationLayer.Renderers.Chart.DomSurface
{
    public enum TradesOrderFlowTradesSizeMode
    {
        Delta,
        Custom,
    }
}
