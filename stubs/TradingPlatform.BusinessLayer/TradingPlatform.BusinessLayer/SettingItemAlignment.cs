// Stand-in for the trading platform's API: a setting that picks a horizontal alignment; its value is the NativeAlignment.
namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemAlignment : SettingItem
    {
        public SettingItemAlignment(string name, NativeAlignment value, int sortIndex = 0) : base(name, value) => this.SortIndex = sortIndex;
    }
}
