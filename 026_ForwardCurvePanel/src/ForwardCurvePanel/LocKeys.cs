/*
 * Lists the forward-curve module's localization keys as read-only static properties whose value is
 * their own identifier. nameof is resolved at compile time, so every read returns the same literal
 * without a lookup. Because the class is partial, a key with the same name in another part of
 * LocKeys would not compile.
 */
namespace ForwardCurvePanel
{
    /// <summary>The module's localization keys that its callers name and that the folder lacks: each gives its own name.</summary>
    internal static partial class LocKeys
    {
        /// <summary>
        /// Entries are sorted by name. Their order has no effect on the values, so a new key can go
        /// anywhere.
        /// </summary>
        internal static string ForwardCurveName_button => nameof(ForwardCurveName_button);
        internal static string ForwardCurveName_grouppanelTabTitle_general => nameof(ForwardCurveName_grouppanelTabTitle_general);
        internal static string ForwardCurveName_grouppanelTabTitle_historicalData => nameof(ForwardCurveName_grouppanelTabTitle_historicalData);
        internal static string ForwardCurveName_grouppanelTabTitle_premiumDiscount => nameof(ForwardCurveName_grouppanelTabTitle_premiumDiscount);
        internal static string ForwardCurvePanel_Title => nameof(ForwardCurvePanel_Title);
        /// <summary>
        /// Each ForwardCurveSettings_ key puts a type word between the prefix and the name. For
        /// example, ForwardCurveSettings_Boolean_HistoryDate1Enabled pairs with the bool
        /// HistoryDate1Enabled property of ForwardCurveSettings.
        /// </summary>
        internal static string ForwardCurveSettings_Boolean_HistoryDate1Enabled => nameof(ForwardCurveSettings_Boolean_HistoryDate1Enabled);
        internal static string ForwardCurveSettings_Boolean_HistoryDate2Enabled => nameof(ForwardCurveSettings_Boolean_HistoryDate2Enabled);
        internal static string ForwardCurveSettings_Boolean_HistoryDate3Enabled => nameof(ForwardCurveSettings_Boolean_HistoryDate3Enabled);
        internal static string ForwardCurveSettings_Boolean_ShowFairPrice => nameof(ForwardCurveSettings_Boolean_ShowFairPrice);
        internal static string ForwardCurveSettings_CurveType => nameof(ForwardCurveSettings_CurveType);
        internal static string ForwardCurveSettings_Group_ChartSettings => nameof(ForwardCurveSettings_Group_ChartSettings);
        internal static string ForwardCurveSettings_Group_Contracts => nameof(ForwardCurveSettings_Group_Contracts);
        internal static string ForwardCurveSettings_Group_ExpirationDates => nameof(ForwardCurveSettings_Group_ExpirationDates);
        /// <summary>
        /// These differ from the Boolean keys above only by the type word, so HistoryDate1 and
        /// HistoryDate1Enabled map to separate strings.
        /// </summary>
        internal static string ForwardCurveSettings_HistoryDate1 => nameof(ForwardCurveSettings_HistoryDate1);
        internal static string ForwardCurveSettings_HistoryDate2 => nameof(ForwardCurveSettings_HistoryDate2);
        internal static string ForwardCurveSettings_HistoryDate3 => nameof(ForwardCurveSettings_HistoryDate3);
        internal static string ForwardCurveSettings_InputData => nameof(ForwardCurveSettings_InputData);
        /// <summary>
        /// This key and the next one are distinct strings. Choosing the wrong one gives a different
        /// key with no compile error.
        /// </summary>
        internal static string ForwardCurveSettings_Integer_LimitExpDatesAmount => nameof(ForwardCurveSettings_Integer_LimitExpDatesAmount);
        internal static string ForwardCurveSettings_LimitExpDatesAmount => nameof(ForwardCurveSettings_LimitExpDatesAmount);
        internal static string ForwardCurveSettings_PanelViewType => nameof(ForwardCurveSettings_PanelViewType);
        internal static string ForwardCurveSettings_Selected_Indicator => nameof(ForwardCurveSettings_Selected_Indicator);
        internal static string ForwardCurveSettings_SpotSymbol => nameof(ForwardCurveSettings_SpotSymbol);
        internal static string ForwardCurveSettings_String_ConnectionID => nameof(ForwardCurveSettings_String_ConnectionID);
        internal static string ForwardCurveSettings_String_ExchangeID => nameof(ForwardCurveSettings_String_ExchangeID);
        internal static string ForwardCurveSettings_String_ExpDate => nameof(ForwardCurveSettings_String_ExpDate);
        internal static string ForwardCurveSettings_String_Root => nameof(ForwardCurveSettings_String_Root);
        internal static string ForwardCurveSettings_thPrice => nameof(ForwardCurveSettings_thPrice);
        /// <summary>
        /// These two keys name the table's context menu items: Indicator_mnuContactSettings for the
        /// add-column item and Indicator_context_Delete_column for the delete item.
        /// </summary>
        internal static string Indicator_context_Delete_column => nameof(Indicator_context_Delete_column);
        internal static string Indicator_mnuContactSettings => nameof(Indicator_mnuContactSettings);
        internal static string Indicator_noOpenTabsMessage => nameof(Indicator_noOpenTabsMessage);
        internal static string Indicator_row => nameof(Indicator_row);
        /// <summary>
        /// The Indicator_th keys form one family. Each value is the full identifier with its
        /// prefix, for example Indicator_thBasis, not Basis.
        /// </summary>
        internal static string Indicator_thBasis => nameof(Indicator_thBasis);
        internal static string Indicator_thBasisPercent => nameof(Indicator_thBasisPercent);
        internal static string Indicator_thBasisPercentPA => nameof(Indicator_thBasisPercentPA);
        internal static string Indicator_thExpiry => nameof(Indicator_thExpiry);
        internal static string Indicator_thExpiryW => nameof(Indicator_thExpiryW);
        internal static string Indicator_thFairPrice => nameof(Indicator_thFairPrice);
        internal static string Indicator_thPremium => nameof(Indicator_thPremium);
        internal static string Indicator_thPremiumPercent => nameof(Indicator_thPremiumPercent);
        internal static string Indicator_thPremiumPercentPA => nameof(Indicator_thPremiumPercentPA);
        internal static string Indicator_thPrice => nameof(Indicator_thPrice);
        internal static string Indicator_thRoot => nameof(Indicator_thRoot);
        internal static string Indicator_thSpot => nameof(Indicator_thSpot);
        internal static string Indicator_thT => nameof(Indicator_thT);
        internal static string Indicator_thTheta => nameof(Indicator_thTheta);
        internal static string Indicator_th_Yiedl_Expire => nameof(Indicator_th_Yiedl_Expire);
        internal static string Indicator_th_Yiedl_Expire_date => nameof(Indicator_th_Yiedl_Expire_date);
        /// <summary>
        /// Because every value keeps its prefix, keys from different families never collide, even
        /// when their suffixes match.
        /// </summary>
        internal static string InputData_fairPrice => nameof(InputData_fairPrice);
        internal static string InputData_prices => nameof(InputData_prices);
        internal static string InputData_secondContractSpread => nameof(InputData_secondContractSpread);
        internal static string InputData_thirdContractSpread => nameof(InputData_thirdContractSpread);
        internal static string PanelView_chart => nameof(PanelView_chart);
        internal static string PanelView_horizontal => nameof(PanelView_horizontal);
        internal static string PanelView_table => nameof(PanelView_table);
        /// <summary>
        /// These are properties, not constants, so they cannot appear in attribute arguments or as
        /// switch case labels.
        /// </summary>
        internal static string PanelView_termStructure => nameof(PanelView_termStructure);
    }
}
