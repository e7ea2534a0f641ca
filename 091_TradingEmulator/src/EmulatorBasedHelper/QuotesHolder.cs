using System;
using ProtoBuf;
using TradingPlatform.BusinessLayer;

namespace EmulatorBasedHelper
{
    /// <summary>
    /// One replayed quote: an order book, a trade or a mark price. It is written to and read from
    /// the market replay cache as a protobuf record; the platform's Last and Mark travel as their fields.
    /// </summary>
    [ProtoContract]
    public sealed class QuotesHolder
    {
        [ProtoMember(1)]
        public DomWrapper Dom { get; set; }

        public Last Last { get; set; }

        public Mark Mark { get; set; }

        /// <summary>
        /// The time of whichever quote the holder carries.
        /// </summary>
        public DateTime QuoteTime => this.Dom?.QuoteTime ?? this.Last?.Time ?? this.Mark?.Time ?? default;

        [ProtoMember(2)]
        private QuoteRecord LastRecord
        {
            get => this.Last == null ? null : new QuoteRecord { SymbolId = this.Last.SymbolId, Time = this.Last.Time, Price = this.Last.Price, Size = this.Last.Size, AggressorFlag = (int)this.Last.AggressorFlag };
            set => this.Last = value == null ? null : new Last(value.SymbolId, value.Price, value.Size, value.Time) { AggressorFlag = (AggressorFlag)value.AggressorFlag };
        }

        [ProtoMember(3)]
        private QuoteRecord MarkRecord
        {
            get => this.Mark == null ? null : new QuoteRecord { SymbolId = this.Mark.SymbolId, Time = this.Mark.Time, Price = this.Mark.Price, Size = this.Mark.Size };
            set => this.Mark = value == null ? null : new Mark(value.SymbolId, value.Time, value.Price, value.Size);
        }

        [ProtoContract]
        private sealed class QuoteRecord
        {
            [ProtoMember(1)]
            public string SymbolId { get; set; }

            [ProtoMember(2)]
            public DateTime Time { get; set; }

            [ProtoMember(3)]
            public double Price { get; set; }

            [ProtoMember(4)]
            public double Size { get; set; }

            [ProtoMember(5)]
            public int AggressorFlag { get; set; }
        }
    }
}
