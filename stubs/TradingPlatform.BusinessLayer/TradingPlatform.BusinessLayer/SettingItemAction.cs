// Stand-in for the trading platform's API: a setting that is a button; its value is what a press runs, LabelText the
// caption beside it.
namespace TradingPlatform.BusinessLayer
{
    public delegate void SettingItemActionDelegate(object parameter);

    public class SettingItemAction : SettingItem
    {
        public SettingItemAction(string name, SettingItemActionDelegate value, int sortIndex = 0) : base(name, value, sortIndex)
        {
        }

        public string LabelText { get; set; }
    }
}
