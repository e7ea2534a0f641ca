// Stand-in for the trading platform's API: a tradable symbol of a connection, with its latest quote; handlers of its quote events subscribe it at the vendor.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TradingPlatform.BusinessLayer.Integration;

namespace TradingPlatform.BusinessLayer
{
    public partial class Symbol : BusinessObject
    {
        private readonly object sync = new object();
        private SymbolQuoteHandler newQuote;
        private SymbolLastHandler newLast;
        private SymbolLevel2Handler newLevel2;

        internal Symbol(Connection connection, string id)
        {
            this.Connection = connection;
            this.Id = id;
        }

        public Connection Connection { get; }
        public override string ConnectionId => this.Connection.Id;
        public string Id { get; }
        public string Name { get; private set; }
        public string Description { get; private set; }
        public string Root { get; private set; }
        public string ExchangeId { get; private set; }
        public SymbolType SymbolType { get; private set; }
        public HistoryType HistoryType { get; private set; }
        public string QuotingCurrencyAssetID { get; private set; }
        public double TickSize { get; private set; } = 1;
        public double TickCost { get; private set; } = 1;
        public double LotSize { get; private set; } = 1;
        public double LotStep { get; private set; } = 1;
        public double MinLot { get; private set; } = 1;
        public double MaxLot { get; private set; } = double.MaxValue;
        public DateTime ExpirationDate { get; private set; }

        public double Bid { get; private set; } = double.NaN;
        public double BidSize { get; private set; } = double.NaN;
        public double Ask { get; private set; } = double.NaN;
        public double AskSize { get; private set; } = double.NaN;
        public DateTime QuoteDateTime { get; private set; }
        public double Last { get; private set; } = double.NaN;
        public double LastSize { get; private set; } = double.NaN;
        public DateTime LastDateTime { get; private set; }
        public double Open { get; private set; } = double.NaN;
        public double High { get; private set; } = double.NaN;
        public double Low { get; private set; } = double.NaN;
        public double Change { get; private set; } = double.NaN;
        public double ChangePercentage { get; private set; } = double.NaN;
        public double Volume { get; private set; } = double.NaN;

        public event SymbolQuoteHandler NewQuote
        {
            add { if (this.AddHandler(ref this.newQuote, value) && this.newDayBar == null) this.Subscribe(SubscribeQuoteType.Quote, true); }
            remove { if (this.RemoveHandler(ref this.newQuote, value) && this.newDayBar == null) this.Subscribe(SubscribeQuoteType.Quote, false); }
        }

        public event SymbolLastHandler NewLast
        {
            add { if (this.AddHandler(ref this.newLast, value)) this.Subscribe(SubscribeQuoteType.Last, true); }
            remove { if (this.RemoveHandler(ref this.newLast, value)) this.Subscribe(SubscribeQuoteType.Last, false); }
        }

        public event SymbolLevel2Handler NewLevel2
        {
            add { if (this.AddHandler(ref this.newLevel2, value)) this.Subscribe(SubscribeQuoteType.Level2, true); }
            remove { if (this.RemoveHandler(ref this.newLevel2, value)) this.Subscribe(SubscribeQuoteType.Level2, false); }
        }

        /// <summary>Adds a handler; true when it is the first one (the symbol must be subscribed).</summary>
        private bool AddHandler<T>(ref T handlers, T value) where T : Delegate
        {
            lock (this.sync)
            {
                bool first = handlers == null;
                handlers = (T)Delegate.Combine(handlers, value);
                return first;
            }
        }

        /// <summary>Removes a handler; true when none is left (the symbol must be unsubscribed).</summary>
        private bool RemoveHandler<T>(ref T handlers, T value) where T : Delegate
        {
            lock (this.sync)
            {
                bool had = handlers != null;
                handlers = (T)Delegate.Remove(handlers, value);
                return had && handlers == null;
            }
        }

        private void Subscribe(SubscribeQuoteType type, bool subscribe)
        {
            var parameters = new SubscribeQuotesParameters { SymbolId = this.Id, SubscribeType = type };
            if (subscribe)
                this.Connection?.Vendor?.SubscribeSymbol(parameters);
            else
                this.Connection?.Vendor?.UnSubscribeSymbol(parameters);
        }

        internal void Update(MessageSymbol message)
        {
            this.Name = message.Name;
            this.Description = message.Description;
            this.Root = message.Root;
            this.ExchangeId = message.ExchangeId;
            this.SymbolType = message.SymbolType;
            this.HistoryType = message.HistoryType;
            this.QuotingCurrencyAssetID = message.QuotingCurrencyAssetID;
            var tick = message.VariableTickList?.FirstOrDefault();
            if (tick != null)
            {
                this.TickSize = tick.TickSize;
                this.TickCost = tick.TickCost;
            }
            this.LotSize = message.LotSize;
            this.LotStep = message.LotStep;
            this.MinLot = message.MinLot;
            this.MaxLot = message.MaxLot;
            this.ExpirationDate = message.ExpirationDate;
            this.message = message;
            this.StrikePrice = message.StrikePrice;
            this.OptionType = message.OptionType;
            this.UnderlierId = message.UnderlierId;
        }

        internal void OnQuote(Quote quote)
        {
            this.Bid = quote.Bid;
            this.BidSize = quote.BidSize;
            this.Ask = quote.Ask;
            this.AskSize = quote.AskSize;
            this.QuoteDateTime = quote.Time;
            this.newQuote?.Invoke(this, quote);
        }

        internal void OnLast(Last last)
        {
            this.Last = last.Price;
            this.LastSize = last.Size;
            this.LastDateTime = last.Time;
            this.newLast?.Invoke(this, last);
        }

        // A day bar updates only the values that it carries (a vendor may send one value at a time).
        internal void OnDayBar(DayBar dayBar)
        {
            static double Keep(double value, double old) => double.IsNaN(value) ? old : value;
            this.Open = Keep(dayBar.Open, this.Open);
            this.High = Keep(dayBar.High, this.High);
            this.Low = Keep(dayBar.Low, this.Low);
            this.Change = Keep(dayBar.Change, this.Change);
            this.ChangePercentage = Keep(dayBar.ChangePercentage, this.ChangePercentage);
            this.Volume = Keep(dayBar.Volume, this.Volume);
            this.PrevClose = Keep(dayBar.PreviousClose, this.PrevClose);
            this.PrevSettlement = Keep(dayBar.PrevSettlementPrice, this.PrevSettlement);
            this.TopPriceLimit = Keep(dayBar.TopPriceLimit, this.TopPriceLimit);
            this.BottomPriceLimit = Keep(dayBar.BottomPriceLimit, this.BottomPriceLimit);
            this.OpenInterest = Keep(dayBar.OpenInterest, this.OpenInterest);
            this.FundingRate = Keep(dayBar.FundingRate, this.FundingRate);
            this.Ticks = Keep(dayBar.Ticks, this.Ticks);
            this.Trades = Keep(dayBar.Trades, this.Trades);
            this.QuoteAssetVolume = Keep(dayBar.QuoteAssetVolume, this.QuoteAssetVolume);
            this.newDayBar?.Invoke(this, dayBar);
        }

        internal void OnLevel2(Level2Quote level2, DOMQuote dom)
        {
            if (dom != null)
                this.DepthOfMarket.Apply(dom);
            if (level2 != null)
                this.DepthOfMarket.Apply(level2);
            this.newLevel2?.Invoke(this, level2, dom);
        }

        /// <summary>The price a number of ticks away from the given one.</summary>
        public double CalculatePrice(double price, double offsetInTicks) => price + offsetInTicks * this.TickSize;

        public double RoundPriceToTickSize(double price, double tickSize = double.NaN)
        {
            double step = double.IsNaN(tickSize) ? this.TickSize : tickSize;
            return step > 0 ? Math.Round(Math.Round(price / step) * step, 10) : price;
        }

        public IList<OrderType> GetAlowedOrderTypes(OrderTypeUsage usage) => this.Connection.OrderTypes.Where(t => (t.Usage & usage) != 0).ToList();

        public override string ToString() => this.Name;
    }
}
