// Stand-in for the trading platform's API: the trading objects a chart's trading tools show: the orders and positions of
// the chart's symbol (and account, once one is chosen) as the platform holds them, handed to the renderer as they are
// added, changed or removed, and the account's trades of the symbol loaded from the connection's trades history.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartTradingToolsDataProvider : IDisposable
    {
        private readonly ChartTradingToolsRenderer renderer;
        private bool subscribed;

        public ChartTradingToolsDataProvider(ChartTradingToolsRenderer renderer) => this.renderer = renderer;

        public Symbol Instrument { get; set; }

        public Account Account { get; set; }

        public bool IsReady => this.Instrument != null;

        public bool IsHistoricalTradesLoading { get; private set; }

        public List<Trade> LoadedUserTrades { get; private set; } = new List<Trade>();

        public List<IOrder> GetOrders() => Core.Instance.Orders.Where(this.IsShown).Cast<IOrder>().ToList();

        public List<Position> GetPositions() => Core.Instance.Positions.Where(p => this.IsShown(p.Symbol, p.Account)).ToList();

        public void Resubscribe()
        {
            this.Unsubscribe();
            Core.Instance.OrderAdded += this.OnOrderAdded;
            Core.Instance.OrderRemoved += this.OnOrderRemoved;
            Core.Instance.PositionAdded += this.OnPositionAdded;
            Core.Instance.PositionRemoved += this.OnPositionRemoved;
            Core.Instance.TradeAdded += this.OnTradeAdded;
            this.subscribed = true;
        }

        /// <summary>Loads the account's trades of the symbol between the times, telling the progress, then the renderer.</summary>
        public void LoadHistoricalUserTradesAsync(DateTime from, DateTime to, IProgress<float> progress)
        {
            var symbol = this.Instrument;
            if (symbol == null)
                return;
            this.IsHistoricalTradesLoading = true;
            Task.Run(() =>
            {
                try
                {
                    progress?.Report(0);
                    var trades = Core.Instance.GetTrades(new TradesHistoryRequestParameters { From = from, To = to }, symbol.ConnectionId)
                        ?? new List<Trade>();
                    this.LoadedUserTrades = trades.Where(t => this.IsShown(t.Symbol, t.Account)).ToList();
                    progress?.Report(100);
                }
                finally
                {
                    this.IsHistoricalTradesLoading = false;
                }
                this.renderer.OnHistoricalTradesLoadingFinished(this.LoadedUserTrades.ToArray());
            });
        }

        public void Dispose() => this.Unsubscribe();

        private void Unsubscribe()
        {
            if (!this.subscribed)
                return;
            Core.Instance.OrderAdded -= this.OnOrderAdded;
            Core.Instance.OrderRemoved -= this.OnOrderRemoved;
            Core.Instance.PositionAdded -= this.OnPositionAdded;
            Core.Instance.PositionRemoved -= this.OnPositionRemoved;
            Core.Instance.TradeAdded -= this.OnTradeAdded;
            this.subscribed = false;
        }

        private bool IsShown(Order order) => this.IsShown(order.Symbol, order.Account);

        private bool IsShown(Symbol symbol, Account account) =>
            this.Instrument != null && symbol == this.Instrument && (this.Account == null || account == this.Account);

        private void OnOrderAdded(Order order)
        {
            if (this.IsShown(order))
                this.renderer.AddOrder(order);
        }

        private void OnOrderRemoved(Order order)
        {
            if (this.IsShown(order))
                this.renderer.RemoveOrder(order);
        }

        private void OnPositionAdded(Position position)
        {
            if (this.IsShown(position.Symbol, position.Account))
                this.renderer.AddPosition(position);
        }

        private void OnPositionRemoved(Position position)
        {
            if (this.IsShown(position.Symbol, position.Account))
                this.renderer.RemovePosition(position);
        }

        private void OnTradeAdded(Trade trade)
        {
            if (this.IsShown(trade.Symbol, trade.Account))
            {
                this.LoadedUserTrades.Add(trade);
                this.renderer.AddNewTrade(trade);
            }
        }
    }
}
