/*
 * Defines protobuf messages that carry a backtest's log lines, its metrics and its final state.
 * Each message reports a fixed number through Type. The file also defines BacktestingResult, the
 * snapshot that the final-state message carries. Only members marked ProtoMember are written:
 * Metrics and Result are views that convert to and from the stored MetricValues dictionary and
 * ResultText on every access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.BusinessLayer.Serialization;

namespace ConsoleTransportProtocol
{
    /// <summary>
    /// A line that the backtested strategy logged.
    /// </summary>
    [ProtoContract]
    public sealed class StrategyLogCustomMessage : CustomMessage
    {
        /// <summary>
        /// Type returns this constant for every instance, just as 6 and 17 do for the two messages
        /// below.
        /// </summary>
        public const int MessageType = 5;

        public override int Type => MessageType;

        /// <summary>
        /// ProtoMember numbers are the wire tags; changing one stops data written under the old
        /// number from being read into this property.
        /// </summary>
        [ProtoMember(1)]
        public DateTime Time { get; set; }

        [ProtoMember(2)]
        public string Event { get; set; }

        [ProtoMember(3)]
        public LoggingLevel EventType { get; set; }
    }

    /// <summary>
    /// The backtested strategy's metrics, by name.
    /// </summary>
    [ProtoContract]
    public sealed class StrategyMetricsCustomMessage : CustomMessage
    {
        public const int MessageType = 6;

        public override int Type => MessageType;

        [ProtoMember(1)]
        public Dictionary<string, string> MetricValues { get; set; } = new Dictionary<string, string>();

        public List<StrategyMetric> Metrics
        {
            // Builds a new list on every read, so changing the returned list leaves MetricValues
            // unchanged.
            get => this.MetricValues.Select(m => new StrategyMetric { Name = m.Key, Value = m.Value }).ToList();
            // Stores each metric's FormattedValue under its Name, and ToDictionary throws if a
            // name repeats. The getter then hands that formatted string back as Value. For
            // example, a metric named Profit formatted as 12.5 reads back as Name Profit, Value
            // "12.5".
            set => this.MetricValues = value.ToDictionary(m => m.Name, m => m.FormattedValue);
        }
    }

    /// <summary>
    /// The state that a backtest ended in, which the connection shows.
    /// </summary>
    [ProtoContract]
    public sealed class BacktestingResultCustormMessage : CustomMessage
    {
        public const int MessageType = 17;

        public override int Type => MessageType;

        public BacktestingResult Result
        {
            // Parses ResultText again on every read, so each read returns a new object, or null
            // when SnapshotXml.Read gives null.
            get => BacktestingResult.From(SnapshotXml.Read(this.ResultText));
            set => this.ResultText = SnapshotXml.Write(value);
        }

        [ProtoMember(1)]
        public string ResultText { get; set; }
    }

    /// <summary>
    /// A backtest's end state: its snapshot's parts and the assets delivered to its accounts.
    /// </summary>
    public sealed class BacktestingResult : SnapshotData
    {
        public List<MessageOpenDeliveredAsset> OpenDeliveredAssetMessages { get; set; } = new List<MessageOpenDeliveredAsset>();

        public static BacktestingResult From(SnapshotData snapshot)
        {
            if (snapshot == null)
                return null;
            var result = new BacktestingResult();
            // Copies the snapshot through its XML form: the snapshot is written with ToXElement
            // and read back into the new instance.
            result.FromXElement(snapshot.ToXElement(), new DeserializationInfo());
            return result;
        }
    }
}
