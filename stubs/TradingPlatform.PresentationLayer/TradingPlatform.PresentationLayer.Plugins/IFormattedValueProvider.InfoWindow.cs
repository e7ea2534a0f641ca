// Stand-in for the trading platform's API: a plain number (a count) in the platform's format.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface IFormattedValueProvider
    {
        string FormatValue(double value);
    }
}
