// Stand-in for the trading platform's API: a symbol's mark price updates and its day's tick and trade counts.
namespace TradingPlatform.BusinessLayer
{
    public partial class Symbol
    {
        public event SymbolMarkHandler NewMark;

        public double Ticks { get; private set; } = double.NaN;

        public double Trades { get; private set; } = double.NaN;

        internal void OnMark(TradingPlatform.BusinessLayer.Mark mark)
        {
            this.Mark = mark.Price;
            this.MarkSize = mark.Size;
            this.NewMark?.Invoke(this, mark);
        }
    }
}
