// Stand-in for the trading platform's API: a setting made with its sort index, or as a copy of another (its name, texts,
// sort index, relation and value).
namespace TradingPlatform.BusinessLayer
{
    public abstract partial class SettingItem
    {
        protected SettingItem(string name, object value, int sortIndex)
            : this(name, value) => this.SortIndex = sortIndex;

        protected SettingItem(SettingItem source)
            : this(source.Name, source.Value)
        {
            this.Text = source.Text;
            this.Description = source.Description;
            this.SortIndex = source.SortIndex;
            this.Relation = source.Relation;
        }
    }
}
