/*
 * Defines the protobuf-net messages sent to the backtesting console: start, stop, speed,
 * single-step, subscribe and unsubscribe, and queries for history, trades, orders and a PnL. Every
 * request derives from BacktestingRequestBase, and its ProtoInclude tags let one stream carry any
 * subtype and rebuild it as the right class. Values the wire cannot hold directly travel as text:
 * the time zone as its system id, the snapshot as XML through SnapshotXml, symbol parameters as
 * JSON and strategy settings as a name-to-text dictionary. The typed views convert on every get
 * and set, so a changed object must be assigned back before it travels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using EmulatorBasedHelper;
using ProtoBuf;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Serialization;

namespace ConsoleTransportProtocol
{
    /// <summary>
    /// A request to the backtesting console; those that are answered carry the id of their answer.
    /// </summary>
    [ProtoContract]
    [ProtoInclude(10, typeof(BacktestingRequestStartBacktesting))]
    [ProtoInclude(11, typeof(BacktestingRequestStopBacktesting))]
    [ProtoInclude(12, typeof(BacktestingRequestSetBackTestingSpeed))]
    [ProtoInclude(13, typeof(BacktestingRequestHistoryPlayerStep))]
    [ProtoInclude(14, typeof(BacktestingRequestSubscribeSymbol))]
    [ProtoInclude(15, typeof(BacktestingRequestUnSubscribeSymbol))]
    [ProtoInclude(16, typeof(BacktestingRequestHistory))]
    [ProtoInclude(17, typeof(BacktestingRequestUserTrades))]
    [ProtoInclude(18, typeof(BacktestingRequestOrdersHistory))]
    [ProtoInclude(19, typeof(BacktestingRequestCalculatePnL))]
    [ProtoInclude(20, typeof(BacktestingRequestCancel))]
    public abstract class BacktestingRequestBase
    {
        /// <summary>
        /// RequestId is field 1 of the base message. protobuf-net keeps each subtype's fields in a
        /// nested message, so a subtype's own field 1 does not clash with it. These numbers and the
        /// include tags 10 to 20 must stay fixed, or peers built at different times read each
        /// other's fields or subtypes wrongly.
        /// </summary>
        [ProtoMember(1)]
        public string RequestId { get; set; }
    }

    /// <summary>
    /// Carries everything a run needs: the period and data settings, the strategy, the quick-mode
    /// flag and the time zone id.
    /// </summary>
    [ProtoContract]
    public sealed class BacktestingRequestStartBacktesting : BacktestingRequestBase
    {
        [ProtoMember(1)]
        public BactestingParameters BackTestingParameters { get; set; }

        [ProtoMember(2)]
        public StrategyParameters StrategyParameters { get; set; }

        [ProtoMember(3)]
        public bool QuickBacktestingMode { get; set; }

        /// <summary>
        /// The terminal's time zone (its id travels).
        /// </summary>
        public SettingItemTimeZone SelectedTimeZone
        {
            // Rebuilds a zone from TimeZoneId on each read, always typed as Local. A null id gives
            // null, and an id the system does not know makes FindSystemTimeZoneById throw
            // TimeZoneNotFoundException.
            get => this.TimeZoneId == null ? null : new SettingItemTimeZone("timeZone", new TradingPlatform.BusinessLayer.TimeZone(TimeZoneType.Local, TimeZoneInfo.FindSystemTimeZoneById(this.TimeZoneId)));
            // Keeps only the TimeZoneInfo id. A null setting, or one whose Value is not a
            // TimeZone, sets TimeZoneId to null, and the setting's name and zone type do not
            // travel.
            set => this.TimeZoneId = (value?.Value as TradingPlatform.BusinessLayer.TimeZone)?.TimeZoneInfo.Id;
        }

        /// <summary>
        /// Field 4 is what crosses the wire; SelectedTimeZone has no ProtoMember and is only a view
        /// of it.
        /// </summary>
        [ProtoMember(4)]
        public string TimeZoneId { get; set; }
    }

    /// <summary>
    /// Holds nothing beyond RequestId, so the subtype tag alone names the action; the step and
    /// cancel requests below have the same shape.
    /// </summary>
    [ProtoContract]
    public sealed class BacktestingRequestStopBacktesting : BacktestingRequestBase
    {
    }

    [ProtoContract]
    public sealed class BacktestingRequestSetBackTestingSpeed : BacktestingRequestBase
    {
        [ProtoMember(1)]
        public HistoryPlayerSpeed BackTestingSpeed { get; set; }

        /// <summary>
        /// protobuf-net writes a TimeSpan in its own encoding, so both ends need protobuf-net to
        /// read it.
        /// </summary>
        [ProtoMember(2)]
        public TimeSpan Delay { get; set; }
    }

    [ProtoContract]
    public sealed class BacktestingRequestHistoryPlayerStep : BacktestingRequestBase
    {
    }

    /// <summary>
    /// Subscribe and unsubscribe have identical fields and differ only by their include tags, 14
    /// and 15.
    /// </summary>
    [ProtoContract]
    public sealed class BacktestingRequestSubscribeSymbol : BacktestingRequestBase
    {
        [ProtoMember(1)]
        public string SymbolId { get; set; }

        [ProtoMember(2)]
        public SubscribeQuoteType SubscribeType { get; set; }
    }

    [ProtoContract]
    public sealed class BacktestingRequestUnSubscribeSymbol : BacktestingRequestBase
    {
        [ProtoMember(1)]
        public string SymbolId { get; set; }

        [ProtoMember(2)]
        public SubscribeQuoteType SubscribeType { get; set; }
    }

    [ProtoContract]
    public sealed class BacktestingRequestHistory : BacktestingRequestBase
    {
        [ProtoMember(1)]
        public string SymbolId { get; set; }

        /// <summary>
        /// The same HistoryType enum decides, on the answer side, which TickRecord fields carry
        /// values.
        /// </summary>
        [ProtoMember(2)]
        public HistoryType HistoryType { get; set; }

        [ProtoMember(3)]
        public DateTime FromTime { get; set; }

        [ProtoMember(4)]
        public DateTime ToTime { get; set; }
    }

    /// <summary>
    /// Trades and orders requests share the From/To shape and differ only by their tags, 17 and 18.
    /// </summary>
    [ProtoContract]
    public sealed class BacktestingRequestUserTrades : BacktestingRequestBase
    {
        [ProtoMember(1)]
        public DateTime From { get; set; }

        [ProtoMember(2)]
        public DateTime To { get; set; }
    }

    [ProtoContract]
    public sealed class BacktestingRequestOrdersHistory : BacktestingRequestBase
    {
        [ProtoMember(1)]
        public DateTime From { get; set; }

        [ProtoMember(2)]
        public DateTime To { get; set; }
    }

    /// <summary>
    /// Describes one position to price: symbol, account, position id, quantity, side and open and
    /// close prices.
    /// </summary>
    [ProtoContract]
    public sealed class BacktestingRequestCalculatePnL : BacktestingRequestBase
    {
        [ProtoMember(1)]
        public string SymbolId { get; set; }

        [ProtoMember(2)]
        public string AccountId { get; set; }

        [ProtoMember(3)]
        public string PositionId { get; set; }

        [ProtoMember(4)]
        public double Quantity { get; set; }

        [ProtoMember(5)]
        public Side Side { get; set; }

        [ProtoMember(6)]
        public double OpenPrice { get; set; }

        [ProtoMember(7)]
        public double ClosePrice { get; set; }
    }

    [ProtoContract]
    public sealed class BacktestingRequestCancel : BacktestingRequestBase
    {
    }

    /// <summary>
    /// What the console backtests: the period, its speed, the snapshot and the cache of the quotes it
    /// plays, and each symbol's fee and clearing.
    /// </summary>
    [ProtoContract]
    public sealed class BactestingParameters
    {
        /// <summary>
        /// Reuses the speed request as a nested message, so its RequestId field also travels here
        /// along with the speed and delay.
        /// </summary>
        [ProtoMember(1)]
        public BacktestingRequestSetBackTestingSpeed Speed { get; set; }

        [ProtoMember(2)]
        public DateTime FromTime { get; set; }

        [ProtoMember(3)]
        public DateTime ToTime { get; set; }

        [ProtoMember(4)]
        public DateTime QuoteGenerationStartDateTime { get; set; }

        /// <summary>
        /// The snapshot, which travels as the XML it saves itself as.
        /// </summary>
        public SnapshotData Snapshot
        {
            // Parses SnapshotText anew on every read, so each get returns a fresh object, and
            // edits to it are lost unless it is assigned back. Null text gives null.
            get => SnapshotXml.Read(this.SnapshotText);
            // Stores the snapshot's XML on one unindented line; a null snapshot stores null.
            set => this.SnapshotText = SnapshotXml.Write(value);
        }

        /// <summary>
        /// Field 5 carries the XML; Snapshot itself has no ProtoMember and is never serialized.
        /// </summary>
        [ProtoMember(5)]
        public string SnapshotText { get; set; }

        [ProtoMember(6)]
        public string QuotesCachePath { get; set; }

        [ProtoMember(7)]
        public string UserImportantDataFolderPath { get; set; }

        /// <summary>
        /// Each symbol's fee and clearing, which travel as JSON.
        /// </summary>
        public List<SymbolAdditionalParametersParameters> SymbolsParameters
        {
            // Deserializes on every read, so the returned list is a copy: change it, then assign
            // it back. Null text yields an empty list, and malformed JSON makes JsonSerializer
            // throw JsonException.
            get => this.SymbolsParametersText == null ? new List<SymbolAdditionalParametersParameters>() : System.Text.Json.JsonSerializer.Deserialize<List<SymbolAdditionalParametersParameters>>(this.SymbolsParametersText);
            // A null list stores null text, which reads back as an empty list, so null and empty
            // both arrive as empty.
            set => this.SymbolsParametersText = value == null ? null : System.Text.Json.JsonSerializer.Serialize(value);
        }

        [ProtoMember(8)]
        public string SymbolsParametersText { get; set; }
    }

    /// <summary>
    /// The strategy to backtest: its key and settings (each setting's name and value as text).
    /// </summary>
    [ProtoContract]
    public sealed class StrategyParameters
    {
        [ProtoMember(1)]
        public string StrategyKey { get; set; }

        /// <summary>
        /// Has no ProtoMember: only the sender fills it, and it never arrives on the receiving
        /// side.
        /// </summary>
        public List<SettingItem> StrategySettings { get; set; }

        [ProtoMember(2)]
        public Dictionary<string, string> StrategySettingValues
        {
            // Read while serializing: turns each setting into its name and its value as
            // invariant-culture text, so a double 1.5 becomes "1.5" whatever the local culture.
            // Null StrategySettings gives null and nothing is written. Two settings with the same
            // name make ToDictionary throw ArgumentException.
            get => this.StrategySettings?.ToDictionary(s => s.Name, s => Convert.ToString(s.Value, System.Globalization.CultureInfo.InvariantCulture));
            // Written while deserializing: the dictionary goes into Values, not back into
            // StrategySettings. On the receiving side, Values therefore holds the data, while this
            // getter still reads the null StrategySettings.
            set => this.Values = value;
        }

        /// <summary>
        /// The settings' values as the console received them.
        /// </summary>
        public Dictionary<string, string> Values { get; private set; }
    }

    /// <summary>
    /// A snapshot as the XML that it saves itself as.
    /// </summary>
    internal static class SnapshotXml
    {
        /// <summary>
        /// Asks the snapshot for its own XElement and writes it as one unindented line; null in
        /// gives null out.
        /// </summary>
        public static string Write(SnapshotData snapshot) => snapshot?.ToXElement().ToString(SaveOptions.DisableFormatting);

        public static SnapshotData Read(string text)
        {
            // Null text, as in a message with no snapshot, yields null instead of a parse error.
            if (text == null)
                return null;
            // Builds an empty SnapshotData and lets it fill itself from the parsed element with a
            // fresh DeserializationInfo. Text that is not XML makes XElement.Parse throw
            // XmlException.
            var snapshot = new SnapshotData();
            snapshot.FromXElement(XElement.Parse(text), new DeserializationInfo());
            return snapshot;
        }
    }
}
