// Stand-in for the trading platform's API: how a setting item is laid out in a settings screen (visibility, separator and visual groups).
namespace TradingPlatform.BusinessLayer
{
    public abstract partial class SettingItem
    {
        public VisibilityMode VisibilityMode { get; set; } = VisibilityMode.Visible;
    }
}
