// Stand-in for the trading platform's API: how a column or row of a window's grid takes its size: a share of the
// space, or pixels.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public enum NativeGridItemDefinitionSizeType
    {
        Relative,
        Absolute,
    }
}
