// Stand-in for the trading platform's API: the keys of the time statistics' settings and of the columns screen it opens
// (the visual priorities plug-in and its parameters).
namespace TradingPlatform.PresentationLayer.Renderers
{
    public static partial class Constants
    {
        public const string VALUE_TYPE = nameof(VALUE_TYPE);
        public const string COLOR_POSITIVE_VOLUMES = nameof(COLOR_POSITIVE_VOLUMES);
        public const string COLOR_POSITIVE_TRADES = nameof(COLOR_POSITIVE_TRADES);
        public const string COLOR_POSITIVE_NEGATIVE_DELTA = nameof(COLOR_POSITIVE_NEGATIVE_DELTA);
        public const string FONT = nameof(FONT);
        public const string FONT_COLOR = nameof(FONT_COLOR);
        public const string HEADER_FONT_COLOR = nameof(HEADER_FONT_COLOR);
        public const string CELLS_TEXT_ALIGMENT = nameof(CELLS_TEXT_ALIGMENT);
        public const string COLUMNS = nameof(COLUMNS);
        public const string ACTION = nameof(ACTION);
        public const string VISUAL_PRIORITIES = nameof(VISUAL_PRIORITIES);
        public const string VISUAL_PRIORITIES_ACTION_TYPE = nameof(VISUAL_PRIORITIES_ACTION_TYPE);
        public const string VISUAL_PRIORITIES_HIDE_VALUES = nameof(VISUAL_PRIORITIES_HIDE_VALUES);
        public const string VISUAL_PRIORITY_PLUGIN = nameof(VISUAL_PRIORITY_PLUGIN);
        public const string BAR_VOLUMES_TIME_PLUGIN = nameof(BAR_VOLUMES_TIME_PLUGIN);
    }
}
