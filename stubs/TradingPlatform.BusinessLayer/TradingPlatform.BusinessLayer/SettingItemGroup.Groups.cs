// Stand-in for the trading platform's API: a group of settings as a settings screen's group (its parent is the group
// that holds it, its children the groups among its items; shown even when empty if it allows that).
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemGroup : ISettingsGroup
    {
        public bool AllowCreateEmptyGroup { get; set; }

        ISettingsGroup ISettingsGroup.ParentGroup => this.Group;

        public IEnumerable<ISettingsGroup> ChildGroups => this.Items?.OfType<SettingItemGroup>() ?? Enumerable.Empty<SettingItemGroup>();

        public GroupActionInfo FirstActionInfo { get; set; }

        public GroupActionInfo SecondActionInfo { get; set; }
    }
}
