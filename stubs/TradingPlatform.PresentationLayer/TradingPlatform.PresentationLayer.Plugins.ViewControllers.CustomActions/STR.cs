// Stand-in for the trading platform's API: localization keys of the custom actions' editor.
namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers.CustomActions
{
    public static partial class STR
    {
        public const string ADD = nameof(ADD);
        public const string ADD_ = nameof(ADD_);
        public const string NONE_ITEMS = nameof(NONE_ITEMS);
        public const string COLLAPSE = nameof(COLLAPSE);
        public const string COLLAPSE_ = nameof(COLLAPSE_);
    }
}
