/*
 * Extends a paper request with a selection flag, a trading quantity, a row id and strategy
 * identifiers. It also exposes a 20-character MD5-derived hash of the symbol id plus strategy
 * trading id, which is cached until that id changes. Equals decides which requests count as the
 * same leg, and PaperRequestManager relies on it for every lookup, merge and removal. The copy
 * constructor copies these added fields after the base copies its own.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using TradingPlatform.BusinessLayer;

namespace OptionAnalyticsPanel.Business
{
    /// <summary>
    /// Class defines request for move option
    /// </summary>
    public class PaperModifyRequest : PaperRequest, ICurrentSymbol
    {
        private string testRealTableRowId;
        private bool isSelected = true;
        private double tradingQuantity;

        public string TestRealTableRowId { get => testRealTableRowId; internal set => testRealTableRowId = value; }

        public bool IsSelected { get => isSelected; internal set => isSelected = value; }

        public double TradingQuantity { get => tradingQuantity; internal set => tradingQuantity = value; }

        /// <summary>
        /// A symbol that has no underlier of its own is treated as the underlier leg.
        /// </summary>
        public bool IsUnderlier => Symbol != null && Symbol.Underlier == null;

        /// <summary>
        /// A null StrategyTradingId appends nothing, so the id is then just SymbolId.
        /// </summary>
        public string UniqueId => SymbolId + StrategyTradingId?.ToString();

        /// <summary>
        /// One MD5 instance per request is reused for each recompute.
        /// </summary>
        private MD5 computer = MD5.Create();
        public string uniqueIdHash_cached;
        public string UniqueId_cached;
        public string UniqueIdHash
        {
            get
            {
                // Recomputes when UniqueId has changed since the last call or nothing is cached
                // yet.
                if (UniqueId != UniqueId_cached || string.IsNullOrEmpty(uniqueIdHash_cached))
                {
                    UniqueId_cached = UniqueId;
                    // MD5 gives 16 bytes, which render as 32 hex characters once the dashes are
                    // removed; the first 20 are kept.
                    var s = BitConverter.ToString(computer.ComputeHash(Encoding.UTF8.GetBytes(UniqueId))).Replace("-", string.Empty).Substring(0, 20);
                    uniqueIdHash_cached = s;
                    return s;
                }

                return uniqueIdHash_cached;
            }
        }

        private string strategyId;
        private string strategyName;
        private string strategyTradingId;
        public string StrategyId { get => strategyId; internal set => strategyId = value; }
        public string StrategyName { get => strategyName; internal set => strategyName = value; }
        public string StrategyTradingId { get => strategyTradingId; internal set => strategyTradingId = value; }
        /// <summary>
        /// The setter ignores its value, so through this interface the symbol can be read but not
        /// changed.
        /// </summary>
        Symbol ICurrentSymbol.CurrentSymbol { get => Symbol; set { } }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            var req = obj as PaperModifyRequest;
            if (req == null)
            {
                return false;
            }

            var flag = false;
            // Two underlier legs match on symbol and expiration alone. Any other pair must also
            // share a strike, including a pair where only one side is an underlier.
            if (req.IsUnderlier && IsUnderlier)
            {
                flag = req.Symbol.Equals(Symbol) && req.Symbol.ExpirationDate.Equals(Symbol.ExpirationDate);
            }
            else
            {
                flag = req.Symbol.Equals(Symbol) && req.Symbol.ExpirationDate.Equals(Symbol.ExpirationDate) &&
                       req.Symbol.StrikePrice.Equals(Symbol.StrikePrice);
            }

            // backward capability
            if (req.StrategyId != null || StrategyId != null)
            {
                // Once either side has a StrategyId, both must have the same one; when neither has
                // one, the symbol match alone decides.
                flag = flag && req.StrategyId != null && StrategyId != null && req.StrategyId == StrategyId;
            }

            return flag;
        }

        public PaperModifyRequest()
        {
        }

        public PaperModifyRequest(PaperModifyRequest request) : base(request)
        {
            IsSelected = request.IsSelected;
            StrategyId = request.StrategyId;
            StrategyName = request.StrategyName;
            TestRealTableRowId = request.TestRealTableRowId;
            TradingQuantity = request.TradingQuantity;
            StrategyTradingId = request.StrategyTradingId;
        }
    }
}
