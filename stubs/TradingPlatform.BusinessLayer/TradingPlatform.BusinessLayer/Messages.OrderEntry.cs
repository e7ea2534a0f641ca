// Stand-in for the trading platform's API: the names of the order entry's texts, bracket modes and SL/TP rules.
namespace TradingPlatform.BusinessLayer
{
    public static partial class Messages
    {
        public const string KL_NA = nameof(KL_NA);
        public const string KL_STOP_LOSS = nameof(KL_STOP_LOSS);
        public const string KL_STOP_LOSS_SHORT = nameof(KL_STOP_LOSS_SHORT);
        public const string KL_TAKE_PROFIT = nameof(KL_TAKE_PROFIT);
        public const string KL_TAKE_PROFIT_SHORT = nameof(KL_TAKE_PROFIT_SHORT);
        public const string MODE_STOP_LOSS = nameof(MODE_STOP_LOSS);
        public const string MODE_TAKE_PROFIT = nameof(MODE_TAKE_PROFIT);
        public const string Point = nameof(Point);
        public const string RULE_SETTINGS_SLTP = nameof(RULE_SETTINGS_SLTP);
        public const string RULE_SETTINGS_TRAILING = nameof(RULE_SETTINGS_TRAILING);
    }
}
