// Stand-in for the trading platform's API: a visual group as a settings screen's group (its text is its name; its child
// groups are those made inside it).
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemVisualGroup : ISettingsGroup
    {
        private readonly List<ISettingsGroup> childGroups = new List<ISettingsGroup>();

        public string Text => this.Name;

        ISettingsGroup ISettingsGroup.ParentGroup => this.ParentGroup;

        public IEnumerable<ISettingsGroup> ChildGroups => this.childGroups;

        public GroupActionInfo FirstActionInfo { get; set; }

        public GroupActionInfo SecondActionInfo { get; set; }
    }
}
