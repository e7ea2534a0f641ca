// Stand-in for the trading platform's API: the other half of 042's VolumeProfileHistogramSettings.SettingNames: the names
// of the settings that its file reads and doesn't declare.
namespace TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.Chart.Utils
{
    public partial class VolumeProfileHistogramSettings
    {
        public partial class SettingNames
        {
            public const string FIELD = nameof(Field);
            public const string POSITION = nameof(Position);
            public const string LABEL_POS = nameof(LabelPosition);
            public const string COLORING_MODE = nameof(ColoringMode);
            public const string VOLUME_COLOR = nameof(VolumeColor);
            public const string TRADE_COLOR = nameof(TradeColor);
            public const string DELTA_COLORS = nameof(DELTA_COLORS);
            public const string SHOW_PROFILE = nameof(ShowProfile);
            public const string GRID_OPTIONS = nameof(GRID_OPTIONS);
            public const string HIGHLIGHT_MAX_VALUE = nameof(HighlightMaxValue);
            public const string DRAW_VALUE_AREA_MAX_VALUE_UNTIL_INTERSECTION = nameof(DrawMaxValueUntilIntersection);
            public const string SHOW_POC_RAY = nameof(ShowPOCRay);
            public const string VALUE_AREA_COLOR = nameof(VALUE_AREA_COLOR);
            public const string SHOW_TOTAL_INFO = nameof(ShowTotalInfo);
            public const string FIELD_TYPE_LABEL = nameof(ShowDataTypeLabel);
            public const string USE_CUSTOM_TOTAL_FONT_COLOR = nameof(UseCustomTotalFontColor);
            public const string TOTAL_FONT_COLOR = nameof(TotalFontColor);
            public const string TOTAL_FONT = nameof(TotalFont);
        }
    }
}
