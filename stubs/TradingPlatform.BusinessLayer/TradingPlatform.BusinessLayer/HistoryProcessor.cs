// Stand-in for the trading platform's API: the base of history processors: request, sessions, day-opening resets and events.
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer.Misc;
namespace TradingPlatform.BusinessLayer
{
    public abstract partial class HistoryProcessor : IHistoryProcessor
    {
        public event HistoryEventHandler NewHistoryItem;

        public event HistoryEventHandler HistoryItemUpdated;

        public HistoryRequestParameters HistoryRequestParameters { get; private set; }

        public Symbol Symbol => this.HistoryRequestParameters?.Symbol;

        /// <summary>Whether bars restart at each day opening (see IsResetRequired).</summary>
        public bool IsResetOnDayOpeningAllowed { get; set; }

        public SessionTransitionMonitor SessionTransitionMonitor { get; private set; } = new SessionTransitionMonitor();

        /// <summary>The live feed the processor needs; none by default.</summary>
        public virtual SubscribeQuoteType? GetSubscribeQuoteType => null;

        public virtual void Initialize(HistoryRequestParameters historyRequestParameters)
        {
            this.HistoryRequestParameters = historyRequestParameters;
            this.SessionTransitionMonitor = new SessionTransitionMonitor();
        }

        public abstract IList<IHistoryItem> AggregateHistory(HistoryHolder historyHolder);

        public abstract void ProcessQuote(MessageQuote messageQuote);

        public virtual void CorrectHistoryRequestBorders(HistoryRequestParameters historyRequestParameters)
        {
        }

        public virtual string GetTimeToNextBar() => null;

        /// <summary>True when resets are allowed and a day opening lies between the two times.</summary>
        protected bool IsResetRequired(long previousTicks, long ticks) =>
            this.IsResetOnDayOpeningAllowed && this.SessionTransitionMonitor.GetCurrentStartingPoint(new DateTime(ticks, DateTimeKind.Utc)).Ticks > previousTicks;

        protected void OnNewHistoryItem(HistoryEventArgs e) => this.NewHistoryItem?.Invoke(this, e);

        protected void OnHistoryItemUpdated(HistoryEventArgs e) => this.HistoryItemUpdated?.Invoke(this, e);

        public virtual void Dispose()
        {
            this.NewHistoryItem = null;
            this.HistoryItemUpdated = null;
        }
    }
}
