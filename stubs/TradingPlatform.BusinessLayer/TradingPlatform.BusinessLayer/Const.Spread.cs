// Stand-in for the trading platform's API: the names of the spread renderer's settings and texts (each its own name),
// and the format of a percentage value on relative and log charts with its sign (plain formats, after their names).
namespace TradingPlatform.BusinessLayer
{
    public static partial class Const
    {
        public const string ChartSpreadRenderer_showQuotesType = nameof(ChartSpreadRenderer_showQuotesType);
        public const string ChartSpreadRenderer_showQuotesWithPrices = nameof(ChartSpreadRenderer_showQuotesWithPrices);
        public const string ChartSpreadRenderer_showPricesWithMarkers = nameof(ChartSpreadRenderer_showPricesWithMarkers);
        public const string ChartSpreadRenderer_showQuotesToLastPrice = nameof(ChartSpreadRenderer_showQuotesToLastPrice);
        public const string ChartSpreadRenderer_showPricesBuyColor = nameof(ChartSpreadRenderer_showPricesBuyColor);
        public const string ChartSpreadRenderer_showPricesAskColor = nameof(ChartSpreadRenderer_showPricesAskColor);
        public const string ChartSpreadRenderer_showQuotesLastPriceColor = nameof(ChartSpreadRenderer_showQuotesLastPriceColor);
        public const string ChartSpreadRenderer_showPricesAskLineOptions = nameof(ChartSpreadRenderer_showPricesAskLineOptions);
        public const string ChartSpreadRenderer_showPricesAskLabelColor = nameof(ChartSpreadRenderer_showPricesAskLabelColor);
        public const string ChartSpreadRenderer_showQuotesLastPriceLineOptions = nameof(ChartSpreadRenderer_showQuotesLastPriceLineOptions);
        public const string ChartSpreadRenderer_showQuotesLastPriceLabelColor = nameof(ChartSpreadRenderer_showQuotesLastPriceLabelColor);
        public const string ChartSpreadRenderer_showPricesBuyLineOptions = nameof(ChartSpreadRenderer_showPricesBuyLineOptions);
        public const string ChartSpreadRenderer_showPricesBuyLabelColor = nameof(ChartSpreadRenderer_showPricesBuyLabelColor);
        public const string ChartSpreadSelector_showSpreadType = nameof(ChartSpreadSelector_showSpreadType);
        public const string ChartSpreadSelector_showSpreadDonT = nameof(ChartSpreadSelector_showSpreadDonT);
        public const string ChartSpreadSelector_showSpreadArea = nameof(ChartSpreadSelector_showSpreadArea);
        public const string ChartSpreadSelector_showSpreadLines = nameof(ChartSpreadSelector_showSpreadLines);
        public const string ChartSpreadSelector_showSpreadLinesWithPrices = nameof(ChartSpreadSelector_showSpreadLinesWithPrices);
        public const string ChartSpreadSelector_showSpreadPrice = nameof(ChartSpreadSelector_showSpreadPrice);
        public const string ChartSpreadSelector_showSpreadColor = nameof(ChartSpreadSelector_showSpreadColor);
        public const string doubleToStringWithTwoSigDigits = "0.00";
        public const string charPercent = "%";
    }
}
