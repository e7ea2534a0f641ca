// Stand-in for the trading platform's API: how a column's values are coloured (none of the callers asks for a colouring).
namespace TradingPlatform.BusinessLayer
{
    public enum ColoringModes
    {
        None,
    }
}
