// Stand-in for the trading platform's API: whether the editor of a pair of colours lets the user switch each colour off.
namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemPairColor
    {
        public bool AllowDisableColor1 { get; set; } = true;
        public bool AllowDisableColor2 { get; set; } = true;
    }
}
