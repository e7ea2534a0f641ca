// Stand-in for the trading platform's API: a mark that a panel carries for the platform; it declares no members, and
// nothing here reads it.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public interface IVerticalRegression
    {
    }
}
