/*
 * These are the module's text keys, kept as static members that hold no state. The properties and
 * the parameterless methods alike return a fixed string, equal to the member's own name, on every
 * call.
 */
namespace GarmevioVendor.Properties
{
    // The module's resource strings; the resource file isn't in the repo, so each gives its own name.
    internal static class Resources
    {
        /// <summary>
        /// nameof is resolved at compile time. So Account always returns "Account", and renaming a
        /// member through refactoring changes the text it returns.
        /// </summary>
        internal static string Account => nameof(Account);
        internal static string BuyLimit => nameof(BuyLimit);
        /// <summary>
        /// BuyLimitFlag, SellLimitFlag and MaxOrderQtyFlag return keys that are separate from their
        /// value counterparts BuyLimit, SellLimit and MaxOrderQty, so a flag and its value never
        /// share a key.
        /// </summary>
        internal static string BuyLimitFlag => nameof(BuyLimitFlag);
        internal static string BuyLongMarginRate => nameof(BuyLongMarginRate);
        internal static string Code => nameof(Code);
        internal static string Comment => nameof(Comment);
        internal static string CommissionFillRate => nameof(CommissionFillRate);
        internal static string CompletionEventVersion => nameof(CompletionEventVersion);
        internal static string DisplaySize => nameof(DisplaySize);
        internal static string Duration => nameof(Duration);
        internal static string Executions => nameof(Executions);
        internal static string From => nameof(From);
        internal static string ID => nameof(ID);
        internal static string InstructionText => nameof(InstructionText);
        internal static string IsAlgo => nameof(IsAlgo);
        /// <summary>
        /// KnowSince returns exactly "KnowSince", so any lookup by this text must use that same
        /// spelling.
        /// </summary>
        internal static string KnowSince => nameof(KnowSince);
        internal static string Limits => nameof(Limits);
        internal static string LiquidityIndicator => nameof(LiquidityIndicator);
        internal static string LossLimit => nameof(LossLimit);
        internal static string MaxOrderQty => nameof(MaxOrderQty);
        internal static string MaxOrderQtyFlag => nameof(MaxOrderQtyFlag);
        internal static string OrderNumber => nameof(OrderNumber);
        internal static string Orders => nameof(Orders);
        internal static string Price => nameof(Price);
        internal static string ProductCode => nameof(ProductCode);
        internal static string ReportType => nameof(ReportType);
        internal static string SellLimit => nameof(SellLimit);
        internal static string SellLimitFlag => nameof(SellLimitFlag);
        internal static string SellShortMarginRate => nameof(SellShortMarginRate);
        internal static string Side => nameof(Side);
        internal static string Size => nameof(Size);
        internal static string Status => nameof(Status);
        internal static string StopPrice => nameof(StopPrice);
        internal static string Symbol => nameof(Symbol);
        internal static string Time => nameof(Time);
        internal static string To => nameof(To);
        internal static string Type => nameof(Type);
        /// <summary>
        /// Type2 returns "Type2", a key distinct from Type's "Type", so a caller that uses both
        /// gets two separate entries.
        /// </summary>
        internal static string Type2 => nameof(Type2);
        internal static string Version => nameof(Version);
        /// <summary>
        /// From here the members are methods rather than properties, so callers must invoke them
        /// with parentheses. They still return their own names; for example, AccountWasAdded()
        /// gives "AccountWasAdded".
        /// </summary>
        internal static string AccountWasAdded() => nameof(AccountWasAdded);
        internal static string AccountWasRemovedFromUser() => nameof(AccountWasRemovedFromUser);
        internal static string AccountsRequestContext() => nameof(AccountsRequestContext);
        internal static string ActiveAccount() => nameof(ActiveAccount);
        internal static string Aggregated() => nameof(Aggregated);
        internal static string DboDeleteError() => nameof(DboDeleteError);
        internal static string DboEditError() => nameof(DboEditError);
        internal static string DboError() => nameof(DboError);
        internal static string DboModifyError() => nameof(DboModifyError);
        internal static string DboNewOrderError() => nameof(DboNewOrderError);
        internal static string ErrorHistoryRequest() => nameof(ErrorHistoryRequest);
        internal static string ErrorTimeAndSalesHistory() => nameof(ErrorTimeAndSalesHistory);
        /// <summary>
        /// LineInfo() has the same name as the rapi LineInfo type that the handlers forward. Here
        /// it is only a text method, and it returns "LineInfo".
        /// </summary>
        internal static string LineInfo() => nameof(LineInfo);
        internal static string NotificationFailure() => nameof(NotificationFailure);
        internal static string OrderBookSubscribeError() => nameof(OrderBookSubscribeError);
        internal static string OrdersFillCallback() => nameof(OrdersFillCallback);
        internal static string OrdersMomentCallback() => nameof(OrdersMomentCallback);
        /// <summary>
        /// With() returns "With" and takes no arguments, so any joining of texts around it is done
        /// by the caller.
        /// </summary>
        internal static string With() => nameof(With);
    }
}
