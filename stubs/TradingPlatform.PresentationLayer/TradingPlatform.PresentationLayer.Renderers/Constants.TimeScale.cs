// Stand-in for the trading platform's API: the ids of the time scale's setting items (each gives its own name).
namespace TradingPlatform.PresentationLayer.Renderers
{
    public static partial class Constants
    {
        public const string TextId = nameof(TextId);
        public const string ScaleFontID = nameof(ScaleFontID);
        public const string TimeScaleImportantDatesFontID = nameof(TimeScaleImportantDatesFontID);
        public const string ScaleTextColorId = nameof(ScaleTextColorId);
        public const string ScaleAxisColorID = nameof(ScaleAxisColorID);
        public const string ScaleBackColorId = nameof(ScaleBackColorId);
        public const string ScaleGridID = nameof(ScaleGridID);
        public const string Scale_separatorMinute = nameof(Scale_separatorMinute);
        public const string Scale_separatorHour = nameof(Scale_separatorHour);
        public const string Scale_separatorDay = nameof(Scale_separatorDay);
        public const string Scale_separatorWeek = nameof(Scale_separatorWeek);
        public const string Scale_separatorMonth = nameof(Scale_separatorMonth);
        public const string Scale_separatorYear = nameof(Scale_separatorYear);
    }
}
