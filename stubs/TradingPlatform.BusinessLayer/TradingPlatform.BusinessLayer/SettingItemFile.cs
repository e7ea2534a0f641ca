// Stand-in for the trading platform's API: a setting that holds a file's path, picked with a filter from a default
// folder, with an optional check box.
namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemFile : SettingItem
    {
        public SettingItemFile(string name, string value, string filter, int sortIndex = 0) : base(name, value)
        {
            this.Filter = filter;
            this.SortIndex = sortIndex;
        }

        public string Filter { get; }
        public string DefaultFolder { get; set; }
        public bool WithCheckBox { get; set; }
        public bool Checked { get; set; }
    }
}
