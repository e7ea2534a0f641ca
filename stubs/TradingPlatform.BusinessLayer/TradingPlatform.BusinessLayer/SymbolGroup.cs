// Stand-in for the trading platform's API: a group that the vendor puts symbols in (e.g. a list of its own).
namespace TradingPlatform.BusinessLayer
{
    public partial class SymbolGroup
    {
        public SymbolGroup(string id, string groupName)
        {
            this.Id = id;
            this.GroupName = groupName;
        }

        public string Id { get; }

        public string GroupName { get; }
    }
}
