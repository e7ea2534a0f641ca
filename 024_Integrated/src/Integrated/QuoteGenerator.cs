/*
 * Relays market data from a platform Symbol into an emulator message stream, re-tagging every item
 * with the emulated MessageSymbol's Id instead of the sender's. InitializeStartValues first pushes
 * a DayBar snapshot built from the symbol's current fields, then the current order book if it has
 * any levels, and only then subscribes to five live events. Dispose removes those same five
 * subscriptions before base disposal. Each handler copies the incoming item into a new message
 * object and passes it to pushNewMessageQuote if that delegate is set.
 */
using System;
using System.Linq;
using TradingEmulator.TradingSimulationWithExternalSorce;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using EmulatorBasedHelper;

namespace Integrated {
    internal class QuoteGenerator : QuoteGeneratorFromExternalSource {
        private readonly Symbol symbol;

        public QuoteGenerator(MessageSymbol messageSymbol, Symbol symbol, Action<MessageQuote> pushQuote, Action<DomWrapper> pushDom) : base(messageSymbol, pushQuote, pushDom) {
            this.symbol = symbol;
        }

        public override void InitializeStartValues() {
            // The baseline snapshot is taken from the Symbol's current state, so consumers have
            // starting values before any live update arrives.
            DayBar dayBar = new DayBar(MessageSymbol.Id, symbol.QuoteDateTime) {
                Open = symbol.Open,
                High = symbol.High,
                Low = symbol.Low,
                PreviousClose = symbol.PrevClose,
                Last = symbol.Last,
                LastSize = symbol.LastSize,
                Bid = symbol.Bid,
                Ask = symbol.Ask,
                BidSize = symbol.BidSize,
                AskSize = symbol.AskSize,
                Change = symbol.Change,
                ChangePercentage = symbol.ChangePercentage,
                Ticks = symbol.Ticks,
                Trades = symbol.Trades,
                Volume = symbol.Volume,
                QuoteAssetVolume = symbol.QuoteAssetVolume,
                PrevSettlementPrice = symbol.PrevSettlement,
            };

            pushNewMessageQuote?.Invoke(dayBar);

            // The depth-of-market object is cast to IMessageBuilder<DOMQuote> so it can produce a
            // DOMQuote snapshot of the whole book.
            var dom = ((IMessageBuilder<DOMQuote>)symbol.DepthOfMarket).BuildMessage();

            // An empty book on both sides is skipped, so no empty DOM message is pushed at
            // startup.
            if (dom.Asks.Any() || dom.Bids.Any())
                pushNewMessageQuote?.Invoke(new DOMQuote(MessageSymbol.Id, dom.Time) { Asks = dom.Asks, Bids = dom.Bids });

            // Subscribing only after the snapshots have been pushed makes live updates follow the
            // baseline.
            symbol.NewLevel2 += OnNewLevel2;
            symbol.NewQuote += OnNewQuote;
            symbol.NewLast += OnNewLast;
            symbol.NewDayBar += OnNewDayBar;
            symbol.NewMark += OnNewMark;
        }

        public override void Dispose() {
            // Event subscriptions keep this generator referenced by the Symbol, so all five
            // handlers are detached here to stop further pushes after disposal.
            symbol.NewDayBar -= OnNewDayBar;
            symbol.NewLevel2 -= OnNewLevel2;
            symbol.NewQuote -= OnNewQuote;
            symbol.NewLast -= OnNewLast;
            symbol.NewMark -= OnNewMark;

            base.Dispose();
        }

        private void OnNewMark(Symbol sender, Mark mark) {
            pushNewMessageQuote?.Invoke(new Mark(MessageSymbol.Id, mark.Time, mark.Price, mark.Size));
        }

        private void OnNewDayBar(Symbol sender, DayBar bar) {
            pushNewMessageQuote?.Invoke(new DayBar(MessageSymbol.Id, bar.Time) {
                Open = bar.Open,
                High = bar.High,
                Low = bar.Low,
                PreviousClose = bar.PreviousClose,
                Last = bar.Last,
                LastSize = bar.LastSize,
                Bid = bar.Bid,
                Ask = bar.Ask,
                BidSize = bar.BidSize,
                AskSize = bar.AskSize,
                Change = bar.Change,
                ChangePercentage = bar.ChangePercentage,
                Ticks = bar.Ticks,
                Trades = bar.Trades,
                Volume = bar.Volume,
                PrevSettlementPrice = bar.PrevSettlementPrice,
            });
        }

        private void OnNewLast(Symbol sender, Last last) {
            // AggressorFlag and TickDirection are not constructor arguments, so they are copied
            // through the initializer.
            pushNewMessageQuote?.Invoke(new Last(MessageSymbol.Id, last.Price, last.Size, last.Time) { AggressorFlag = last.AggressorFlag, TickDirection = last.TickDirection });
        }

        private void OnNewQuote(Symbol sender, Quote quote) {
            pushNewMessageQuote?.Invoke(new Quote(MessageSymbol.Id, quote.Bid, quote.BidSize, quote.Ask, quote.AskSize, quote.Time));
        }

        /// <summary>
        /// A full DOM snapshot takes precedence over a single Level2 update. If both are null,
        /// nothing is pushed.
        /// </summary>
        private void OnNewLevel2(Symbol sender, Level2Quote level2, DOMQuote dom) {
            if (dom != null)
                pushNewMessageQuote?.Invoke(new DOMQuote(MessageSymbol.Id, dom.Time) { Asks = dom.Asks, Bids = dom.Bids });
            else if (level2 != null)
                pushNewMessageQuote?.Invoke(new Level2Quote(level2.PriceType, MessageSymbol.Id, level2.Id, level2.Price, level2.Size, level2.Time) { Closed = level2.Closed });
        }
    }
}
