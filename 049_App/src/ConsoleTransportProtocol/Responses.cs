/*
 * Defines the protobuf-net answers the backtesting console sends back: the start result, tick
 * history, user trades, order history and a calculated PnL. All derive from
 * BacktestingResponseBase, whose ProtoInclude tags 10 to 14 select the subtype on the wire.
 * Platform types that protobuf-net cannot carry are flattened: a connection result into a flag and
 * a message, history items into TickRecord rows, trades and orders into JSON text, and a PnL into
 * its asset and gross value. Each typed view converts on every get and set, so it returns a fresh
 * object each time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;

namespace ConsoleTransportProtocol
{
    /// <summary>
    /// The backtesting console's answer to a request, with the request's id.
    /// </summary>
    [ProtoContract]
    [ProtoInclude(10, typeof(BacktestingResponseStartBactesting))]
    [ProtoInclude(11, typeof(BacktestingResponseGetHistory))]
    [ProtoInclude(12, typeof(BacktestingResponseGetUserTrades))]
    [ProtoInclude(13, typeof(BacktestingResponseGetOrdersHistory))]
    [ProtoInclude(14, typeof(BacktestingResponseCalculatePnL))]
    public abstract class BacktestingResponseBase
    {
        /// <summary>
        /// Field 1 here and field 1 in each subtype live in separate nested messages, so they do
        /// not collide. They and the include tags must stay fixed for peers to agree.
        /// </summary>
        [ProtoMember(1)]
        public string RequestId { get; set; }
    }

    [ProtoContract]
    public sealed class BacktestingResponseStartBactesting : BacktestingResponseBase
    {
        [ProtoMember(1)]
        public bool Success { get; set; }

        [ProtoMember(2)]
        public string Message { get; set; }

        public ConnectionResult ConnectionResult
        {
            // Rebuilds a success or failure result from the two fields alone; nothing else in the
            // original result travels.
            get => this.Success ? ConnectionResult.CreateSuccess(this.Message) : ConnectionResult.CreateFail(this.Message);
            // The value must not be null, because its Success and Message are read directly.
            set
            {
                this.Success = value.Success;
                this.Message = value.Message;
            }
        }
    }

    /// <summary>
    /// Tick history: bid/ask ticks, trades or marks, by the request's history type.
    /// </summary>
    [ProtoContract]
    public sealed class BacktestingResponseGetHistory : BacktestingResponseBase
    {
        /// <summary>
        /// Starts empty, so a response sent with no ticks deserializes to an empty list rather than
        /// null.
        /// </summary>
        [ProtoMember(1)]
        public List<TickRecord> Ticks { get; set; } = new List<TickRecord>();

        public IList<IHistoryItem> History
        {
            // Converts every row back on each read. Null Ticks gives null, not an empty list.
            get => this.Ticks?.Select(t => t.ToHistoryItem()).ToList();
            // Every item must be a tick, mark or last item, or TickRecord.From throws
            // ArgumentException and nothing is stored. A null history stores null.
            set => this.Ticks = value?.Select(TickRecord.From).ToList();
        }
    }

    [ProtoContract]
    public sealed class TickRecord
    {
        /// <summary>
        /// Type decides which fields hold data: Bid, Ask and their sizes for BidAsk, and Price and
        /// Volume for the other types. The unused fields stay 0.
        /// </summary>
        [ProtoMember(1)]
        public HistoryType Type { get; set; }

        /// <summary>
        /// Holds the item's TicksLeft value unchanged in both directions.
        /// </summary>
        [ProtoMember(2)]
        public long Ticks { get; set; }

        [ProtoMember(3)]
        public double Bid { get; set; }

        [ProtoMember(4)]
        public double Ask { get; set; }

        [ProtoMember(5)]
        public double BidSize { get; set; }

        [ProtoMember(6)]
        public double AskSize { get; set; }

        [ProtoMember(7)]
        public double Price { get; set; }

        [ProtoMember(8)]
        public double Volume { get; set; }

        /// <summary>
        /// Any Type other than BidAsk or Mark, Last included, becomes a HistoryItemLast, so
        /// converting a record never throws.
        /// </summary>
        public IHistoryItem ToHistoryItem() => this.Type switch
        {
            HistoryType.BidAsk => new HistoryItemTick { TicksLeft = this.Ticks, Bid = this.Bid, Ask = this.Ask, BidSize = this.BidSize, AskSize = this.AskSize },
            HistoryType.Mark => new HistoryItemMark { TicksLeft = this.Ticks, Price = this.Price, Volume = this.Volume },
            _ => new HistoryItemLast { TicksLeft = this.Ticks, Price = this.Price, Volume = this.Volume },
        };

        /// <summary>
        /// The inverse of ToHistoryItem: a tick gives BidAsk, a mark gives Mark and a last item
        /// gives Last, each copying TicksLeft and its own fields. Any other item, or null, throws
        /// ArgumentException.
        /// </summary>
        public static TickRecord From(IHistoryItem item) => item switch
        {
            HistoryItemTick tick => new TickRecord { Type = HistoryType.BidAsk, Ticks = tick.TicksLeft, Bid = tick.Bid, Ask = tick.Ask, BidSize = tick.BidSize, AskSize = tick.AskSize },
            HistoryItemMark mark => new TickRecord { Type = HistoryType.Mark, Ticks = mark.TicksLeft, Price = mark.Price, Volume = mark.Volume },
            HistoryItemLast last => new TickRecord { Type = HistoryType.Last, Ticks = last.TicksLeft, Price = last.Price, Volume = last.Volume },
            _ => throw new ArgumentException($"{item?.GetType().Name} is no tick"),
        };
    }

    /// <summary>
    /// The backtest's trades, which travel as JSON.
    /// </summary>
    [ProtoContract]
    public sealed class BacktestingResponseGetUserTrades : BacktestingResponseBase
    {
        /// <summary>
        /// HistoryText is the only field that travels; History is a view over it.
        /// </summary>
        [ProtoMember(1)]
        public string HistoryText { get; set; }

        public List<MessageTrade> History
        {
            // Null text reads as an empty list; otherwise each read deserializes a new list.
            get => this.HistoryText == null ? new List<MessageTrade>() : System.Text.Json.JsonSerializer.Deserialize<List<MessageTrade>>(this.HistoryText);
            // A null list is stored as the JSON of an empty list, so after any set HistoryText is
            // never null.
            set => this.HistoryText = System.Text.Json.JsonSerializer.Serialize(value ?? new List<MessageTrade>());
        }
    }

    /// <summary>
    /// The backtest's order history, which travels as JSON.
    /// </summary>
    [ProtoContract]
    public sealed class BacktestingResponseGetOrdersHistory : BacktestingResponseBase
    {
        [ProtoMember(1)]
        public string HistoryText { get; set; }

        public IList<MessageOrderHistory> History
        {
            // Reads the JSON as MessageOpenOrder objects and wraps each in a new
            // MessageOrderHistory. Null text yields an empty list.
            get => this.HistoryText == null ? new List<MessageOrderHistory>() : System.Text.Json.JsonSerializer.Deserialize<List<MessageOpenOrder>>(this.HistoryText).Select(o => new MessageOrderHistory(o)).ToList();
            // Writes the items as a list of MessageOpenOrder. Cast throws InvalidCastException for
            // any item that is not one, and a null list is written as an empty one.
            set => this.HistoryText = System.Text.Json.JsonSerializer.Serialize((value ?? new List<MessageOrderHistory>()).Cast<MessageOpenOrder>().ToList());
        }
    }

    [ProtoContract]
    public sealed class BacktestingResponseCalculatePnL : BacktestingResponseBase
    {
        [ProtoMember(1)]
        public string AssetId { get; set; }

        [ProtoMember(2)]
        public double GrossPnL { get; set; }

        public PnL Result
        {
            // Only the gross part of the PnL is rebuilt; no other part of a PnL is carried.
            get => new PnL { GrossPnL = new PnLItem { AssetID = this.AssetId, Value = this.GrossPnL } };
            set
            {
                // A null PnL or a null GrossPnL gives a null AssetId and a value of NaN. For
                // example, setting Result to null leaves GrossPnL at double.NaN, which reads back
                // as a gross item with value NaN.
                this.AssetId = value?.GrossPnL?.AssetID;
                this.GrossPnL = value?.GrossPnL?.Value ?? double.NaN;
            }
        }
    }
}
