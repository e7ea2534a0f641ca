// Stand-in for the trading platform's API: a symbol's last valid price (its last trade's, else the middle of its bid and
// ask, else 0).
namespace TradingPlatform.BusinessLayer
{
    public partial class Symbol
    {
        public double GetLastValidValue() =>
            this.Last > 0 ? this.Last : this.Bid > 0 && this.Ask > 0 ? (this.Bid + this.Ask) / 2 : 0.0;
    }
}
