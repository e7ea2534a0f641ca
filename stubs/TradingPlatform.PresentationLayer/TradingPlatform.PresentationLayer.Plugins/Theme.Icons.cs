// Stand-in for the trading platform's API: the theme's icons (by name) for a table's row buttons.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class Theme
    {
        public string PauseIcon { get; set; } = nameof(PauseIcon);
        public string RunIcon { get; set; } = nameof(RunIcon);
        public string RefreshIcon { get; set; } = nameof(RefreshIcon);
        public string PropertiesIcon { get; set; } = nameof(PropertiesIcon);
        public string EditIcon { get; set; } = nameof(EditIcon);
        public string DeleteIcon { get; set; } = nameof(DeleteIcon);
    }
}
