// Stand-in for the trading platform's API: the localization keys of the platform's account performance texts.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public static partial class LocalizationKeys
    {
        public const string ACCOUNT_EVENT = nameof(ACCOUNT_EVENT);
        public const string ACCOUNT_IS_OFFLINE = nameof(ACCOUNT_IS_OFFLINE);
        public const string ACCOUNT_PERFORMANCE = nameof(ACCOUNT_PERFORMANCE);
        public const string ALLTRADES = nameof(ALLTRADES);
        public const string CHART_HEIGHT_COEFF = nameof(CHART_HEIGHT_COEFF);
        public const string CUSTOM_DAY = nameof(CUSTOM_DAY);
        public const string CUSTOM_MONTH = nameof(CUSTOM_MONTH);
        public const string CUSTOM_MONTH_PAST = nameof(CUSTOM_MONTH_PAST);
        public const string CUSTOM_RANGE = nameof(CUSTOM_RANGE);
        public const string CUSTOM_WEEK = nameof(CUSTOM_WEEK);
        public const string DATE_AND_TIME_RANGE = nameof(DATE_AND_TIME_RANGE);
        public const string DAY_1 = nameof(DAY_1);
        public const string DETAILS = nameof(DETAILS);
        public const string DRAWDOWN = nameof(DRAWDOWN);
        public const string END_RELOAD_TRADES = nameof(END_RELOAD_TRADES);
        public const string EXPORT = nameof(EXPORT);
        public const string EXPORT_CHART = nameof(EXPORT_CHART);
        public const string EXPORT_REPORT = nameof(EXPORT_REPORT);
        public const string EXPORT_TABLE = nameof(EXPORT_TABLE);
        public const string FEE = nameof(FEE);
        public const string FILLING_AMMOUNT_DATA = nameof(FILLING_AMMOUNT_DATA);
        public const string IS_SHOW = nameof(IS_SHOW);
        public const string LOADING_1 = nameof(LOADING_1);
        public const string LOADING_2 = nameof(LOADING_2);
        public const string LOSS_3 = nameof(LOSS_3);
        public const string MAX_LOADING_TRADES_COUNTS = nameof(MAX_LOADING_TRADES_COUNTS);
        public const string MAX_TRADES_COUNTS = nameof(MAX_TRADES_COUNTS);
        public const string NET_PROFIT_LOSS = nameof(NET_PROFIT_LOSS);
        public const string NO_DATA = nameof(NO_DATA);
        public const string PERFORMANCE = nameof(PERFORMANCE);
        public const string PERFORMANCE_PERIOD = nameof(PERFORMANCE_PERIOD);
        public const string PROFIT_3 = nameof(PROFIT_3);
        public const string PROFIT_FACTOR = nameof(PROFIT_FACTOR);
        public const string RECOVERY_FACTOR_GR = nameof(RECOVERY_FACTOR_GR);
        public const string SHOW_DRAWDOWNS_GRAPH = nameof(SHOW_DRAWDOWNS_GRAPH);
        public const string SHOW_RETURNS_GRAPH = nameof(SHOW_RETURNS_GRAPH);
        public const string START_RELOAD_TRADES = nameof(START_RELOAD_TRADES);
        public const string STATISTICS = nameof(STATISTICS);
        public const string THE_START_DATE_NEEDS_TO_BE_EQUAL_OR_EARLIER_THEN_END_DATE = nameof(THE_START_DATE_NEEDS_TO_BE_EQUAL_OR_EARLIER_THEN_END_DATE);
        public const string TRADE_COUNT = nameof(TRADE_COUNT);
        public const string WIN_3 = nameof(WIN_3);
        public const string WIN_STREAK = nameof(WIN_STREAK);
        public const string WIN__LOSS_RATIO = nameof(WIN__LOSS_RATIO);
    }
}
