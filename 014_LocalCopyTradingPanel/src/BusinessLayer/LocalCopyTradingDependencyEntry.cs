/*
 * Declares the context contracts for local copy trading. A shared base exposes the connection,
 * account, symbol mapper and per-order state. A parent context adds bot-wide settings, a logger,
 * the active dependencies and an order-id cache. A dependency context adds quantity scaling and
 * linked orders, and holds a reference back to its parent so it can reach the parent's shared
 * members.
 */
using LocalCopyTradingPanel.BusinessLayer.Logging;
using LocalCopyTradingPanel.BusinessLayer.Synchronization;
using LocalCopyTradingPanel.BusinessLayer.SymbolsMapping;
using LocalCopyTradingPanel.Misc;
using TradingPlatform.BusinessLayer;

namespace LocalCopyTradingPanel.BusinessLayer
{
    internal interface ILocalCopyParentContext : ILocalCopyTradingContext
    {
        string BotName { get; }
        System.Collections.Generic.IEnumerable<LocalCopyTradingDependency> ActiveDependencies { get; }
        /// <summary>
        /// Because this is a HashSet, each id is held only once, and adding an existing id returns
        /// false instead of duplicating it.
        /// </summary>
        System.Collections.Generic.HashSet<string> ExistingOrdersCache { get; }
        global::LocalCopyTradingPanel.Misc.LocalCopyTradingBotSettings Settings { get; }
        global::LocalCopyTradingPanel.BusinessLayer.Logging.ILocalCopyLogger Logger { get; }
        void UpdateOrderState(string orderId, TradingPlatform.BusinessLayer.OrderStatus status);
    }

    internal interface ILocalCopyDependencyContext : ILocalCopyTradingContext
    {
        global::LocalCopyTradingPanel.BusinessLayer.LocalCopyTradingQuantityMode QuantityMode { get; }
        /// <summary>
        /// Read together with QuantityMode; the contract leaves how it scales quantity to
        /// implementers.
        /// </summary>
        double QuantityMultiplier { get; }
        /// <summary>
        /// Gives a dependency access to the parent's settings, logger and cache through one
        /// reference.
        /// </summary>
        ILocalCopyParentContext ParentContext { get; }
        global::LocalCopyTradingPanel.BusinessLayer.Synchronization.LinkedOrdersCollection LinkedOrders { get; }
    }

    internal interface ILocalCopyTradingContext
    {
        bool IsActive { get; }
        string ConnectionId { get; }
        Connection Connection { get; }
        Account Account { get; }
        bool IsRelatedTradingObject(TradingObject tradingObject);
        global::LocalCopyTradingPanel.BusinessLayer.SymbolsMapping.ICopyTradingSymbolsMapper SymbolsMapper { get; }
        System.Collections.Generic.IDictionary<string, OrderState> OrderStates { get; }
    }
}
