/*
 * Holds the vertical option desk table's texts, setting keys and formula parts as private
 * constants whose values are their own names, together with one shared row item. The using
 * directive brings in OptionDeskVerticalItem from the items namespace.
 */
using global::OptionAnalyticsPanel.Items;

namespace OptionAnalyticsPanel
{
    /// <summary>
    /// The table's texts, setting keys and RTD formula parts (their resource is not in the repo: each gives its own
    /// name), and the row item whose column definitions the headers are localized from.
    /// </summary>
    public partial class OptionDeskVerticalTable
    {
        /// <summary>
        /// Built once, when the class is first used, and shared by every table instance. readonly
        /// stops reassignment but not changes to the item itself.
        /// </summary>
        private static readonly OptionDeskVerticalItem AssociatedItem = new OptionDeskVerticalItem();

        /// <summary>
        /// CBBUY and CBSELL hold "CBBUY" and "CBSELL", in upper case as written.
        /// </summary>
        private const string CBBUY = nameof(CBBUY);
        private const string CBQuotesColumnsSetting = nameof(CBQuotesColumnsSetting);
        private const string CBSELL = nameof(CBSELL);
        /// <summary>
        /// CallPrefix and PutPrefix hold their own names, so anything built from them starts with
        /// that whole word.
        /// </summary>
        private const string CallPrefix = nameof(CallPrefix);
        private const string ChangeStatPar = nameof(ChangeStatPar);
        private const string DailyAskSizeStatPar = nameof(DailyAskSizeStatPar);
        private const string DailyBidSizeStatPar = nameof(DailyBidSizeStatPar);
        private const string DeltaStatPar = nameof(DeltaStatPar);
        /// <summary>
        /// Joining parts with this separator puts its whole name between them:
        /// string.Join(FormulaPartsSeparator, "A", "B") gives "AFormulaPartsSeparatorB".
        /// </summary>
        private const string FormulaPartsSeparator = nameof(FormulaPartsSeparator);
        private const string GammaStatPar = nameof(GammaStatPar);
        private const string HELP_ALLFORCBBUY = nameof(HELP_ALLFORCBBUY);
        private const string HELP_DISPLAYLEVEL = nameof(HELP_DISPLAYLEVEL);
        private const string HELP_DISPLAYMODE = nameof(HELP_DISPLAYMODE);
        private const string HELP_SelectedForCBBUY = nameof(HELP_SelectedForCBBUY);
        /// <summary>
        /// The StatPar names keep that ending in their values too, as in
        /// "ImpliedVolatilityStatPar".
        /// </summary>
        private const string ImpliedVolatilityStatPar = nameof(ImpliedVolatilityStatPar);
        private const string LOC_CopyStrikeRowToClipboard = nameof(LOC_CopyStrikeRowToClipboard);
        private const string LOC_EnableToClipboardBuySell = nameof(LOC_EnableToClipboardBuySell);
        private const string LastAskValueStatPar = nameof(LastAskValueStatPar);
        private const string LastBidValueStatPar = nameof(LastBidValueStatPar);
        private const string LastSizeStatPar = nameof(LastSizeStatPar);
        private const string LastValueStatPar = nameof(LastValueStatPar);
        /// <summary>
        /// The Level2 names keep their Stat ending, so Level2DataTypeHighestBidStat holds exactly
        /// that text.
        /// </summary>
        private const string Level2DataTypeAggregatedAskStat = nameof(Level2DataTypeAggregatedAskStat);
        private const string Level2DataTypeAggregatedBidStat = nameof(Level2DataTypeAggregatedBidStat);
        private const string Level2DataTypeHighestBidStat = nameof(Level2DataTypeHighestBidStat);
        private const string Level2DataTypeLowestAskStat = nameof(Level2DataTypeLowestAskStat);
        private const string Level2DataTypeLowestBidLevelsCountStat = nameof(Level2DataTypeLowestBidLevelsCountStat);
        private const string OpenInterestStatPar = nameof(OpenInterestStatPar);
        private const string ParByTickerParserPrefix = nameof(ParByTickerParserPrefix);
        private const string PutPrefix = nameof(PutPrefix);
        private const string QUOTE = nameof(QUOTE);
        /// <summary>
        /// RTDFormulaStart and RTDStart are distinct strings, and RTDseparator keeps its lower-case
        /// s in the value.
        /// </summary>
        private const string RTDFormulaStart = nameof(RTDFormulaStart);
        private const string RTDStart = nameof(RTDStart);
        private const string RTDStatistics = nameof(RTDStatistics);
        private const string RTDseparator = nameof(RTDseparator);
        /// <summary>
        /// Being const and private, these are copied into this class's code at compile time and
        /// cannot be seen outside it.
        /// </summary>
        private const string SEPARATORSetting = nameof(SEPARATORSetting);
        private const string ThetaStatPar = nameof(ThetaStatPar);
        private const string VegaStatPar = nameof(VegaStatPar);
        private const string VolumeStatPar = nameof(VolumeStatPar);
    }
}
