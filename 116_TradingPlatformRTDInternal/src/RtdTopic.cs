/*
 * Create checks a connect request, picks the concrete topic from its field name and starts it. The
 * connection later disposes the topic on a repeated TopicId, a disconnect request or its own
 * disposal. Topics send their messages through the dataHandler they are built with.
 */
using System;
using TradingPlatform.RTD.Protocol;

namespace TradingPlatform.RTD.Internal;

// A topic (one RTD cell of the add-in): the field of a symbol that it asked for, pushed on each change.
internal abstract class RtdTopic : IDisposable
{
    // Builds the topic that the request names; a request that names no known field throws ArgumentException,
    // whose text the connection sends back as the cell's value.
    public static RtdTopic Create(RtdMessageDataConnect request, Action<RtdMessageBase> dataHandler)
    {
        var topic = Build(request, dataHandler);
        // Start runs only after Build has returned, so a request rejected with ArgumentException
        // leaves nothing started or subscribed.
        topic.Start();
        return topic;
    }

    public abstract void Start();

    static RtdTopic Build(RtdMessageDataConnect request, Action<RtdMessageBase> dataHandler)
    {
        // The symbol is checked before the field, so a request missing both reports "Symbol is not
        // specified".
        if (string.IsNullOrEmpty(request.SymbolName))
            throw new ArgumentException("Symbol is not specified");
        int id = request.TopicId;
        string symbol = request.SymbolName, connection = request.ConnectionName;
        // Field names match in any case through ToUpperInvariant, so "bid" and "Bid" both give a
        // BidTopic. A null FieldName matches no case and moves on to the Greek check.
        switch (request.FieldName?.ToUpperInvariant())
        {
            case "BID": return new BidTopic(id, dataHandler, symbol, connection);
            case "ASK": return new AskTopic(id, dataHandler, symbol, connection);
            case "BIDSIZE": return new BidSizeTopic(id, dataHandler, symbol, connection);
            case "ASKSIZE": return new AskSizeTopic(id, dataHandler, symbol, connection);
            case "LAST": return new LastTopic(id, dataHandler, symbol, connection);
            case "LASTSIZE": return new LastSizeTopic(id, dataHandler, symbol, connection);
            case "LASTDATETIME": return new LastDateTimeTopic(id, dataHandler, symbol, connection);
            case "OPENINTEREST": return new OpenInterestTopic(id, dataHandler, symbol, connection);
            case "OPEN": return new OpenTopic(id, dataHandler, symbol, connection);
            case "HIGH": return new HighTopic(id, dataHandler, symbol, connection);
            case "LOW": return new LowTopic(id, dataHandler, symbol, connection);
            case "PREVCLOSE": return new PrevCloseTopic(id, dataHandler, symbol, connection);
            case "PREVSETTLEMENT": return new PrevSettlementTopic(id, dataHandler, symbol, connection);
            case "CHANGE": return new ChangeTopic(id, dataHandler, symbol, connection);
            case "CHANGEPERCENTAGE": return new ChangePercentageTopic(id, dataHandler, symbol, connection);
            // Only the four level fields read request.Level, and they do so through Level, which
            // checks it before the topic is made.
            case "BIDLEVELPRICE": return new BidLevelPriceTopic(id, dataHandler, symbol, Level(request), connection);
            case "BIDLEVELSIZE": return new BidLevelSizeTopic(id, dataHandler, symbol, Level(request), connection);
            case "ASKLEVELPRICE": return new AskLevelPriceTopic(id, dataHandler, symbol, Level(request), connection);
            case "ASKLEVELSIZE": return new AskLevelSizeTopic(id, dataHandler, symbol, Level(request), connection);
        }
        // Names the switch does not know are tried as GreekType member names, ignoring case.
        // IsDefined rejects numbers and combinations that TryParse accepts but that name no single
        // member, such as "99" when no member has that value.
        if (Enum.TryParse(request.FieldName, true, out GreekType greekType) && Enum.IsDefined(greekType))
            return new GreekTopic(id, dataHandler, symbol, connection, greekType);
        // A null FieldName ends here as "Unknown field ''", since concatenating null adds nothing.
        throw new ArgumentException("Unknown field '" + request.FieldName + "'");
    }

    /// <summary>
    /// A level of 0 or more passes through unchanged; -1 throws "Level must not be negative", which
    /// the connection sends back as the cell's text.
    /// </summary>
    static int Level(RtdMessageDataConnect request) => request.Level >= 0 ? request.Level : throw new ArgumentException("Level must not be negative");

    public abstract void Dispose();
}
