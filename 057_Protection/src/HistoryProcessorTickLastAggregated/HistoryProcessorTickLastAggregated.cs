/*
 * Merges consecutive last-trade ticks into larger ticks. An inner processor for plain Last ticks
 * loads history and delivers live ticks. Each tick it yields passes through one merge step, which
 * either starts a new item or folds the tick into the current one. Initialize must run first,
 * because it builds the inner processor and hooks its NewHistoryItem event, and AggregateHistory,
 * ProcessQuote and GetTimeToNextBar all go through that processor. The history pass and the live
 * event path share the historyLast field, so the last group from history can keep growing with
 * live ticks.
 */
#region Imports

using System;
using System.Collections.Generic;
using System.Linq;

using StringTable;
using TradingPlatform.BusinessLayer;

#endregion Imports

namespace HistoryProcessorTickLastAggregated {

    public sealed class HistoryProcessorTickLastAggregated : HistoryProcessor {
        #region Public Methods

        public static HistoryAggregation GetInfo()
		{
			return new HistoryAggregationTickLastAggregated();
		}

        /// <summary>
        /// Asks for last-trade quotes, the only kind the merge step handles.
        /// </summary>
        public override SubscribeQuoteType? GetSubscribeQuoteType => SubscribeQuoteType.Last;
        #endregion Public Methods

        #region Public constructors

        public HistoryProcessorTickLastAggregated() {
            // Turns on the base class reset check that the merge step consults through
            // IsResetRequired.
            IsResetOnDayOpeningAllowed = true;
        }

        #endregion Public constructors

        #region Public Methods

        public override void Initialize(HistoryRequestParameters historyRequestParameters) {
            
            // Only the merged aggregation is accepted here, because its TimeDelay sets the merge
            // window.
            if (!(historyRequestParameters.Aggregation is HistoryAggregationTickLastAggregated aggregation))
                throw new InvalidOperationException(StringLookup.UnsupportedAggregationMessage() + historyRequestParameters.Aggregation.Name);

            base.Initialize(historyRequestParameters);
            // Kept in TimeSpan ticks and compared directly with differences of TicksLeft, so both
            // must use the same unit.
            timeDelay = aggregation.TimeDelay.Ticks;

            // A copy of the request with a plain Last tick aggregation, so the inner processor
            // yields unmerged ticks.
            var newParams = new HistoryRequestParameters(historyRequestParameters) { Aggregation = new HistoryAggregationTick(HistoryType.Last) };

            historyProcessor = Core.Instance.HistoryAggregations.CreateHistoryProcessor(newParams);
            if (historyProcessor == null) {
                throw new InvalidOperationException(StringLookup.ProcessorNotCreatedMessage());
            }
            // Live ticks from the inner processor reach the event handler below.
            historyProcessor.NewHistoryItem += Value;
        }

        public override IList<IHistoryItem> AggregateHistory(HistoryHolder historyHolder) {
            if (historyHolder == null) {
                throw new ArgumentNullException(StringLookup.HistoryHolderParamName());
            }
            if (historyHolder.History == null) {
                throw new ArgumentNullException(StringLookup.HistoryParamName());
            }
            // The check is made on the holder's request, which must already ask for plain Last
            // ticks, not on this processor's own aggregation.
            if (!(historyHolder.RequestParameters.Aggregation is HistoryAggregationTick aggregation)) {
                throw new InvalidOperationException(StringLookup.NotTickAggregationMessage());
            }
            if (aggregation.HistoryType != HistoryType.Last) {
                throw new InvalidOperationException(StringLookup.NotLastHistoryTypeMessage());
            }
            // Ticks go through the merge step in order. A tick folded into an earlier item returns
            // null and is dropped, and the earlier item, already in the list, carries its added
            // volume.
            return historyProcessor.AggregateHistory(historyHolder).OfType<HistoryItemLast>().Select(Value).Where(a => a != null).ToList<IHistoryItem>();
        }

        public override void ProcessQuote(MessageQuote messageQuote) {
            historyProcessor.ProcessQuote(messageQuote);
        }

        public override string GetTimeToNextBar() {
            return historyProcessor.GetTimeToNextBar();
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Returns the tick when it starts a new item and null when it is merged. A new item starts
        /// on the first tick, on a change of price or aggressor side, once the gap from the group's
        /// first tick reaches timeDelay, or when the base reset check asks for it. historyLast is
        /// replaced only when a group starts, so the gap is measured from the group's first tick.
        /// With a window of 10, ticks at 0, 4 and 12 at one price give the groups {0,4} and {12}.
        /// </summary>
        private HistoryItemLast Value(HistoryItemLast value) {
            if (historyLast == null) {
                historyLast = value;
                return value;
            }
            if (value.Price != historyLast.Price) {
                historyLast = value;
                return value;
            }
            if (value.AggressorFlag != historyLast.AggressorFlag) {
                historyLast = value;
                return value;
            }
            if (value.TicksLeft - historyLast.TicksLeft >= timeDelay) {
                historyLast = value;
                return value;
            }
            
            if (IsResetRequired(historyLast.TicksLeft, value.TicksLeft))
            {
                historyLast = value;
                return value;
            }
            // Volumes add up, while open interest and funding rate take the latest tick's value.
            historyLast.Volume += value.Volume;
            historyLast.QuoteAssetVolume += value.QuoteAssetVolume;
            historyLast.OpenInterest = value.OpenInterest;
            historyLast.FundingRate = value.FundingRate;

            return null;
        }

        /// <summary>
        /// Handles live ticks and ignores items that are not Last ticks. A merged tick is reported
        /// as an update of the grown item and a new one as a new history item; both send
        /// historyLast.
        /// </summary>
        private void Value(object sender, HistoryEventArgs args) {
            if (!(args.HistoryItem is HistoryItemLast tick)) {
                return;
            }

            if (Value(tick) == null) {
                OnHistoryItemUpdated(new HistoryEventArgs {
                    HistoryItem = historyLast
                });
                return;
            }
            OnNewHistoryItem(new HistoryEventArgs {
                HistoryItem = historyLast
            });
        }

        #endregion Private Methods

        #region Private Fields

        private IHistoryProcessor historyProcessor;
        private HistoryItemLast historyLast;
        private long timeDelay;

        #endregion Private Fields
    }
}
