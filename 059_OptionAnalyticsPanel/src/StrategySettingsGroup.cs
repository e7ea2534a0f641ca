using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace OptionAnalyticsPanel
{
    /// <summary>
    /// A flat settings group: it has only a caption, a sort position and child groups. The parent
    /// and both actions are never assigned.
    /// </summary>
    internal class StrategySettingsGroup : ISettingsGroup
    {
        public string Text => text;
        private readonly string text;

        public int SortIndex => sortIndex;
        private readonly int sortIndex;

        /// <summary> This class does not support treeview grouping, so it's always null</summary>
        public ISettingsGroup ParentGroup => parentGroup;
        private readonly ISettingsGroup parentGroup;

        public IList<ISettingsGroup> ChildGroups => childGroups;

        IEnumerable<ISettingsGroup> ISettingsGroup.ChildGroups => childGroups;
        private readonly IList<ISettingsGroup> childGroups;

        /// <summary> This class does not support secondary action, so it's always default</summary>
        public GroupActionInfo SecondActionInfo => secondActionInfo;
        private readonly GroupActionInfo secondActionInfo;

        /// <summary> This class does not support primary action, so it's always default</summary>
        public GroupActionInfo FirstActionInfo => firstActionInfo;
        private readonly GroupActionInfo firstActionInfo;

        /// <summary>
        /// A null child list becomes an empty list, so ChildGroups is never null. The list is
        /// copied, so later changes to the passed list do not show up here.
        /// </summary>
        public StrategySettingsGroup(string text, int sortIndex, IList<StrategySettingsGroup> childGroups)
        {
            this.text = text;
            this.sortIndex = sortIndex;
            // OfType only converts the element type to ISettingsGroup. Null entries in the passed
            // list are dropped by OfType.
            this.childGroups = childGroups?.OfType<ISettingsGroup>().ToList() ?? new List<ISettingsGroup>();
        }
    }
}
