/*
 * Declares an internal contract with two settable boolean flags and a method that returns a list
 * of message rules.
 */
using System.Collections.Generic;
using System.Threading;
using TradingPlatform.BusinessLayer.Integration;

namespace GarmevioVendor
{
    internal interface IGarmevioMessageRulesProvider
    {
        bool AggregatedLevel2 { get; set; }
        bool AddAllInOneRule { get; set; }
        /// <summary>
        /// Accepts a cancellation token so callers can request that retrieval stop.
        /// </summary>
        IList<MessageRule> GetMessageRules(CancellationToken cancellationToken);
    }
}
