// Stand-in for the trading platform's API: an offset in ticks written with the platform's own unit.
namespace TradingPlatform.BusinessLayer
{
    public partial class Symbol
    {
        public string FormatOffset(double offset) => this.FormatOffset(offset, "ticks");
    }
}
