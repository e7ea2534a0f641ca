/*
 * Asks the platform RulesManager whether the close-position rule is allowed, checking it per
 * connection across different scopes: all positions, one symbol, a given list, or one account's
 * positions. Each check compares the returned status with TradingOperationStatus.Allowed, so any
 * other status counts as a refusal.
 */
using Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
namespace PositionsTrading
{
  internal static class ClosingRules
  {
    /// <summary>
    /// Returns true only if no open position's connection refuses the rule; with no positions at
    /// all it returns true.
    /// </summary>
    public static bool IsAllowed()
    {
      return !System.Linq.Enumerable.Any<Position>(Core.Instance.Positions, position => Core.Instance.RulesManager.IsAllowed(Strings.ClosePositionRuleName(), position.ConnectionId).Status != TradingOperationStatus.Allowed);
    }

    public static bool IsAllowed(Symbol symbol)
    {
      // Checks a single connection, the symbol's, instead of iterating over positions.
      return Core.Instance.RulesManager.IsAllowed(Strings.ClosePositionRuleName(), symbol.ConnectionId).Status == TradingOperationStatus.Allowed;
    }

    /// <summary>
    /// An empty list returns true, because Any finds no position to refuse.
    /// </summary>
    public static bool IsAllowed(System.Collections.Generic.List<Position> positions)
    {
      return !System.Linq.Enumerable.Any<Position>(positions, position => Core.Instance.RulesManager.IsAllowed(Strings.ClosePositionRuleName(), position.ConnectionId).Status != TradingOperationStatus.Allowed);
    }

    public static bool IsAllowed(Account account)
    {
      // Accounts are matched by reference through the object casts, so only positions holding this
      // same Account instance are checked.
      return !System.Linq.Enumerable.Any<Position>(System.Linq.Enumerable.Where<Position>(Core.Instance.Positions, position => (object) position.Account == (object) account), position => Core.Instance.RulesManager.IsAllowed(Strings.ClosePositionRuleName(), position.ConnectionId).Status != TradingOperationStatus.Allowed);
    }
  }
}
