namespace OrderEntryPanel.L10n;

using TradingPlatform.BusinessLayer;

/// <summary>
/// Element ids of the brackets and the names of the properties that the position screens bind.
/// </summary>
internal static class Strings
{
    internal const string StopLoss = nameof(StopLoss);
    internal const string TakeProfit = nameof(TakeProfit);
    internal const string Bracket = nameof(Bracket);
    internal const string Quantity = nameof(Quantity);
    internal const string OpenPrice = nameof(OpenPrice);
    internal const string SymbolProperty = nameof(Symbol);
    internal const string AccountProperty = nameof(Account);
    internal const string SideProperty = nameof(Side);
    internal const string PositionProperty = nameof(Position);
    internal const string PositionStopLossProperty = nameof(Position.StopLoss);
    internal const string PositionTakeProfitProperty = nameof(Position.TakeProfit);

    // Texts of the order entry's template menu and dialogs (own names).
    internal const string SaveGlobalTemplate = nameof(SaveGlobalTemplate);
    internal const string SaveTemplate = nameof(SaveTemplate);
    internal const string LoadTemplate = nameof(LoadTemplate);
    internal const string DefalutTemplateName = nameof(DefalutTemplateName);
    internal const string CreateNewItem = nameof(CreateNewItem);
    internal const string Create = nameof(Create);
    internal const string Rename = nameof(Rename);
    internal const string Remove = nameof(Remove);
    internal const string LimitIsExceeded = nameof(LimitIsExceeded);

    /// <summary>
    /// The key under which the templates are kept in the panel settings.
    /// </summary>
    internal static string OrderTemplateKey() => nameof(OrderTemplateKey);

    // The keys under which the multiple order entry keeps its saved orders and groups in the panel settings; an order
    // (a group) is read back under the prefix that it is written with.
    internal static string SavedOrdersKey() => nameof(SavedOrdersKey);
    internal static string SavedOrderPrefix() => nameof(SavedOrderPrefix);
    internal static string SavedOrderItemPrefix() => SavedOrderPrefix();
    internal static string SavedGroupsKey() => nameof(SavedGroupsKey);
    internal static string SavedGroupPrefix() => nameof(SavedGroupPrefix);
    internal static string SavedGroupItemPrefix() => SavedGroupPrefix();
}
