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

    // The modify order screen's rows, elements and the view model's properties and order settings that it binds; the
    // names that stand for the view model's properties and the order type's settings are theirs.
    internal const string Account = nameof(Account);
    internal const string Order = nameof(Order);
    internal const string Connection = nameof(Connection);
    internal const string Symbol = nameof(Symbol);
    internal const string Type = nameof(Type);
    internal const string Side = OrderType.SideSettingName;
    internal const string DropDownOrderEntry = nameof(DropDownOrderEntry);
    internal const string NumericUpDownButtonLabel = nameof(NumericUpDownButtonLabel);
    internal const string NumericUpDownButtonId = nameof(NumericUpDownButtonId);
    internal const string Market = nameof(Market);
    internal const string Limit = nameof(Limit);
    internal const string RadioButtonMarketLabel = nameof(RadioButtonMarketLabel);
    internal const string Separator = nameof(Separator);
    internal const string Visible = nameof(Visible);
    internal const string Value = nameof(Value);
    internal const string OrderProperty = nameof(Order);
    internal const string SideValue = nameof(SideValue);
    internal const string Sell = nameof(Sell);
    internal const string Buy = nameof(Buy);
    internal const string IsEnabled = "Enabled";
    internal const string AllowModify = "AllowModifyOrderType";
    internal const string IsAvailable = nameof(Visible);
    internal const string SymbolInfo = SymbolProperty;
    internal const string SelectedItem = nameof(SelectedItem);
    internal const string OrderSide = "orderType";
    internal const string Item = nameof(Item);
    internal const string OrderSettings = AdditionalSettings;
    internal const string Settings = nameof(Settings);
    internal const string AdditionalSettings = "additionalParameters";
    internal const string CanChangeOrderType = AllowModify;
    internal const string AccountInfo = "bracketMode";
    internal const string StopLossProperty = "stopLossItems";
    internal const string TakeProfitProperty = "takeProfitItems";
    internal const string IsActive = "Show";
    internal const string OrderQuantity = OrderType.QuantitySettingName;
    internal const string OrderPrice = OrderType.PriceSettingName;
    internal const string TriggerPrice = nameof(TriggerPrice);
    internal const string OrderTriggerPrice = OrderType.TriggerPriceSettingName;
    internal const string LocalizationGroup = nameof(LocalizationGroup);
    internal const string TimeInForce = OrderType.TimeInForceSettingName;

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
