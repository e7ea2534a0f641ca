// Stand-in for the trading platform's API: the decimals of a tick size (0.25 gives 2).
namespace TradingPlatform.BusinessLayer
{
    public partial class VariableTick
    {
        public int Precision => DoubleExtensions.Precision(this.TickSize);
    }
}
