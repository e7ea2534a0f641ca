/*
 * Record whose value equality covers symbol id, side, order type id and three prices.
 */
using TradingPlatform.BusinessLayer;

namespace LocalCopyTradingPanel.Misc.Managers;

internal record SymbolTemplateCacheKey(string SymbolId, Side Side, string OrderTypeId, double Price, double TriggerPrice, double TrailOffset);
