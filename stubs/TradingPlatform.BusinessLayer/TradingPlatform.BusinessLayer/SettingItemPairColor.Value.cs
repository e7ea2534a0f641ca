// Stand-in for the trading platform's API: a pair-of-colours setting's value is its PairColor.
namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemPairColor
    {
        public new PairColor Value
        {
            get => base.Value as PairColor;
            set => base.Value = value;
        }
    }
}
