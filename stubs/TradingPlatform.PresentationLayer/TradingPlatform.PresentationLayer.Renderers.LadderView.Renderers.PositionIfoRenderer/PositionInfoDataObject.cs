// Stand-in for the trading platform's API: the figures of the ladder's position strip, worked out from the open
// positions of one symbol and account (their count, quantities, average and break-even prices, P/L and liquidation
// price); a change of the count is told by its event.
using System;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.LadderView.Renderers.PositionIfoRenderer
{
    public class PositionInfoDataObject
    {
        public event Action PositionsCountChanged;

        public int PositionsCount { get; private set; }
        public Symbol Symbol { get; private set; }
        public double LongQuantity { get; private set; }
        public double ShortQuantity { get; private set; }
        public double NetQuantity => this.LongQuantity - this.ShortQuantity;
        public double AverageOpenPrice { get; private set; } = double.NaN;

        /// <summary>The price at which the positions' P/L together is zero.</summary>
        public double BreakEven { get; private set; } = double.NaN;
        public double GrossPnL { get; private set; }
        public double NetPnL { get; private set; }
        public double PnLTicks { get; private set; }
        public double PnLPoints { get; private set; }
        public double LiquidationPrice { get; private set; } = double.NaN;

        public void Recalculate(Symbol symbol, Account account)
        {
            var positions = symbol == null || account == null ? Array.Empty<Position>()
                : Core.Instance.Positions.Where(p => p.Symbol == symbol && p.Account == account).ToArray();
            this.Symbol = symbol;
            this.LongQuantity = positions.Where(p => p.Side == Side.Buy).Sum(p => p.Quantity);
            this.ShortQuantity = positions.Where(p => p.Side == Side.Sell).Sum(p => p.Quantity);
            double quantity = positions.Sum(p => p.Quantity);
            this.AverageOpenPrice = quantity > 0 ? positions.Sum(p => p.OpenPrice * p.Quantity) / quantity : double.NaN;
            double signedAmount = positions.Sum(p => (p.Side == Side.Buy ? 1 : -1) * p.Quantity * p.OpenPrice);
            this.BreakEven = this.NetQuantity != 0 ? signedAmount / this.NetQuantity : double.NaN;
            this.GrossPnL = positions.Sum(p => p.GrossPnL?.Value ?? 0);
            this.NetPnL = positions.Sum(p => p.NetPnL?.Value ?? 0);
            this.PnLTicks = positions.Sum(p => double.IsNaN(p.GrossPnLTicks) ? 0 : p.GrossPnLTicks);
            this.PnLPoints = symbol == null ? 0 : this.PnLTicks * symbol.TickSize;
            this.LiquidationPrice = positions.Select(p => p.LiquidationPrice).FirstOrDefault(p => !double.IsNaN(p), double.NaN);
            if (this.PositionsCount == positions.Length)
                return;
            this.PositionsCount = positions.Length;
            this.PositionsCountChanged?.Invoke();
        }
    }
}
