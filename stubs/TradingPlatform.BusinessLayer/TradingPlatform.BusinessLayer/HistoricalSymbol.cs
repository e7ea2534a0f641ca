// Stand-in for the trading platform's API: a historical (custom-history) symbol of the user: no connection gives its
// quotes; it is described by the user (its message and assets, read from XML) and keeps the history imported into it,
// per aggregation, with the ranges that it holds.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using TradingPlatform.BusinessLayer.History.Storage;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.BusinessLayer.Serialization;
using TradingPlatform.BusinessLayer.Utils;

namespace TradingPlatform.BusinessLayer
{
    public partial class HistoricalSymbol : Symbol, IHistoryDataReceiver, IXElementSerialization
    {
        private readonly Dictionary<string, (HistoryDescription Description, List<Interval<DateTime>> Ranges, SortedDictionary<long, IHistoryItem> Items)> stored = new();
        private Asset product;
        private Asset quotingCurrency;

        public HistoricalSymbol()
            : base(null, Guid.NewGuid().ToString())
        {
        }

        public override string ConnectionId => null;

        public override Asset Product => this.product;

        public override Asset QuotingCurrency => this.quotingCurrency;

        /// <summary>The symbol's description changed.</summary>
        public event Action<Symbol> Updated;

        /// <summary>Keeps an imported chunk of history under its aggregation (items at the same time are replaced).</summary>
        public void SaveHistory(HistoryHolder history)
        {
            var description = new HistoryDescription(this.Id, history.RequestParameters.Aggregation);
            lock (this.stored)
            {
                if (!this.stored.TryGetValue(description.Key, out var entry))
                    this.stored[description.Key] = entry = (description, new List<Interval<DateTime>>(), new SortedDictionary<long, IHistoryItem>());
                foreach (var item in history.History)
                    entry.Items[item.TicksLeft] = item;
                entry.Ranges.Add(new Interval<DateTime>(history.RequestParameters.FromTime, history.RequestParameters.ToTime));
            }
        }

        /// <summary>The aggregations that the symbol holds history of.</summary>
        public IList<HistoryDescription> GetAllAvailableHistoryDescriptions()
        {
            lock (this.stored)
                return this.stored.Values.Select(e => e.Description).ToList();
        }

        /// <summary>The ranges stored of a description, or (Bounds) the range from its first to its last item and their count.</summary>
        public HistoryStorageInfo GetInfo(HistoryDescription description, HistoryStorageInfoScope scope)
        {
            lock (this.stored)
            {
                if (!this.stored.TryGetValue(description.Key, out var entry))
                    return new HistoryStorageInfo();
                var items = entry.Items.Values;
                return new HistoryStorageInfo
                {
                    StoredIntervals = scope == HistoryStorageInfoScope.Range || items.Count == 0
                        ? entry.Ranges.ToList()
                        : new List<Interval<DateTime>> { new Interval<DateTime>(items.First().TimeLeft, items.Last().TimeLeft) },
                    ItemsCount = items.Count,
                };
            }
        }

        public XElement ToXElement() => new XElement(nameof(HistoricalSymbol),
            this.product?.BuildMessage().ToXElement(),
            this.quotingCurrency?.BuildMessage().ToXElement(),
            ((IMessageBuilder<MessageSymbol>)this).BuildMessage().ToXElement());

        /// <summary>
        /// Reads the symbol's description: its symbol message and its assets (its product first, then its quoting currency,
        /// each in an element of its own); the symbol keeps its id.
        /// </summary>
        public void FromXElement(XElement element, DeserializationInfo deserializationInfo)
        {
            var message = new MessageSymbol(this.Id);
            message.FromXElement(element.Descendants(nameof(MessageSymbol)).Single(), deserializationInfo);
            message.Id = this.Id;
            var assets = element.Descendants(nameof(MessageAsset)).Select(e =>
            {
                var asset = new MessageAsset();
                asset.FromXElement(e, deserializationInfo);
                return new Asset(asset);
            }).ToList();
            this.product = assets.FirstOrDefault();
            this.quotingCurrency = assets.Skip(1).FirstOrDefault() ?? this.product;
            this.Update(message);
            this.Updated?.Invoke(this);
            Core.Instance.OnHistoricalSymbolUpdated(this);
        }
    }
}
