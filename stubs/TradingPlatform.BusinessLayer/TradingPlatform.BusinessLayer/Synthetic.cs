// Stand-in for the trading platform's API: a user's synthetic symbol, priced from its legs' quotes.
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer.Integration;

namespace TradingPlatform.BusinessLayer
{
    public partial class Synthetic : Symbol
    {
        private readonly MessageSymbol info;

        public Synthetic(string name, SyntheticPriceModifierType priceModifierType, IList<SyntheticItem> items = null)
            : base(null, Guid.NewGuid().ToString("N"))
        {
            this.info = new MessageSymbol(this.Id) { Name = name, SymbolType = SymbolType.Synthetic };
            this.Update(this.info);
            this.PriceModifierType = priceModifierType;
            this.Reinitialize(items?.ToList() ?? new List<SyntheticItem>());
        }

        /// <summary>A copy of another synthetic's legs, price modifier and history mode under a new name.</summary>
        public Synthetic(string name, Synthetic source)
            : this(name, source.PriceModifierType, source.Items.Select(i => (SyntheticItem)i.Clone()).ToList())
        {
            this.ForceUseTicksForHistory = source.ForceUseTicksForHistory;
        }

        public override string ConnectionId => null;
        public List<SyntheticItem> Items { get; private set; } = new List<SyntheticItem>();
        public SyntheticPriceModifierType PriceModifierType { get; set; }
        public bool ForceUseTicksForHistory { get; set; }
        public new SymbolGroup Group => this.info.GroupName == null ? null : new SymbolGroup(this.info.GroupName, this.info.GroupName);

        /// <summary>The connections of its legs.</summary>
        public new ConnectionDependency GetConnectionStateDependency() => new ConnectionDependency
        {
            DependentConnectionsIds = this.Items.Where(i => i.Symbol != null).Select(i => i.Symbol.ConnectionId).Distinct().ToArray(),
        };

        public void Reinitialize(List<SyntheticItem> items)
        {
            this.Follow(false);
            this.Items = items;
            // Priced to the finest tick of its legs.
            var tick = items.Where(i => i.Symbol != null).Select(i => i.Symbol.TickSize).DefaultIfEmpty(1).Min();
            this.info.VariableTickList = new List<VariableTick> { new VariableTick(tick, tick) };
            this.Update(this.info);
            this.Follow(true);
            this.OnPrices(true, true, true);
            Core.Instance.OnSyntheticUpdated(this);
        }

        public void Rename(string name)
        {
            this.info.Name = name;
            this.Update(this.info);
            Core.Instance.OnSyntheticUpdated(this);
        }

        public void RenameGroup(string groupName)
        {
            this.info.GroupName = string.IsNullOrEmpty(groupName) ? null : groupName;
            this.info.GroupId = this.info.GroupName;
            this.Update(this.info);
            Core.Instance.OnSyntheticUpdated(this);
        }

        private void Follow(bool on)
        {
            foreach (var leg in this.Items.Where(i => i.Symbol != null).Select(i => i.Symbol).Distinct())
            {
                if (on)
                {
                    leg.NewQuote += this.OnLegQuote;
                    leg.NewLast += this.OnLegLast;
                    leg.NewMark += this.OnLegMark;
                }
                else
                {
                    leg.NewQuote -= this.OnLegQuote;
                    leg.NewLast -= this.OnLegLast;
                    leg.NewMark -= this.OnLegMark;
                }
            }
        }

        private void OnLegQuote(Symbol symbol, Quote quote) => this.OnPrices(quote: true);
        private void OnLegLast(Symbol symbol, Last last) => this.OnPrices(last: true);
        private void OnLegMark(Symbol symbol, Mark mark) => this.OnPrices(mark: true);

        private void OnPrices(bool quote = false, bool last = false, bool mark = false)
        {
            var now = DateTime.UtcNow;
            if (quote)
                this.OnQuote(new Quote(this.Id, this.Combine(s => s.Bid, s => s.Ask), double.NaN, this.Combine(s => s.Ask, s => s.Bid), double.NaN, now));
            if (last)
                this.OnLast(new Last(this.Id, this.Combine(s => s.Last, s => s.Last), double.NaN, now));
            if (mark)
                this.OnMark(new Mark(this.Id, now, this.Combine(s => s.Mark, s => s.Mark), double.NaN));
        }

        /// <summary>The legs' prices combined: a leg with a positive coefficient gives its own side, a negative one the other side.</summary>
        private double Combine(Func<Symbol, double> side, Func<Symbol, double> otherSide)
        {
            var legs = this.Items.Where(i => i.Symbol != null).ToList();
            if (legs.Count == 0)
                return double.NaN;
            double result = this.PriceModifierType == SyntheticPriceModifierType.Multiplier ? 1 : 0;
            foreach (var leg in legs)
            {
                double price = leg.Coefficient >= 0 ? side(leg.Symbol) : otherSide(leg.Symbol);
                result = this.PriceModifierType == SyntheticPriceModifierType.Multiplier
                    ? result * Math.Pow(price, leg.Coefficient)
                    : result + leg.Coefficient * price;
            }
            return result;
        }
    }
}
