using System;
using System.Linq;
using EmulatorBasedHelper;
using TradingPlatform.BusinessLayer.Integration;

namespace TradingEmulator.Clearing
{
    /// <summary>
    /// The clearing of one symbol: when its trading day ends (the latest close of its sessions,
    /// midnight UTC without sessions) and what is then done with its open positions.
    /// </summary>
    public class ClearingManagerBase
    {
        private readonly TimeSpan dayEnd;
        private DateTime nextClearing;

        protected ClearingManagerBase(ClearingParameters parameters, MessageSessionsContainer sessionsContainer)
        {
            this.Parameters = parameters;
            var sessions = sessionsContainer?.Sessions;
            this.dayEnd = sessions == null || sessions.Count == 0 ? TimeSpan.FromDays(1) : sessions.Max(s => s.CloseTime);
        }

        public ClearingParameters Parameters { get; }

        /// <summary>
        /// The clearings made since the positions were last delivered.
        /// </summary>
        public int ClearingsCount { get; set; }

        /// <summary>
        /// A manager for the parameters; null where they clear nothing.
        /// </summary>
        public static ClearingManagerBase Create(ClearingParameters parameters, MessageSessionsContainer sessionsContainer) =>
            parameters == null || parameters.ClearingType == ClearingType.None ? null : new ClearingManagerBase(parameters, sessionsContainer);

        /// <summary>
        /// True once for each day end that the quote time has passed since the first quote.
        /// </summary>
        public bool IsClearingDue(DateTime quoteTime)
        {
            if (this.nextClearing == default)
            {
                this.nextClearing = quoteTime.Date + this.dayEnd;
                if (this.nextClearing <= quoteTime)
                    this.nextClearing = this.nextClearing.AddDays(1);
                return false;
            }
            if (quoteTime < this.nextClearing)
                return false;
            while (this.nextClearing <= quoteTime)
                this.nextClearing = this.nextClearing.AddDays(1);
            return true;
        }
    }
}
