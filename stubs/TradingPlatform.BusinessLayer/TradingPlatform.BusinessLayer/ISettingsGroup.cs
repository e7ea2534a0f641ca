// Stand-in for the trading platform's API: a group of settings as a settings screen shows it (its text, order, parent
// and child groups, and up to two actions offered on it).
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public partial interface ISettingsGroup
    {
        string Text { get; }

        int SortIndex { get; }

        ISettingsGroup ParentGroup { get; }

        IEnumerable<ISettingsGroup> ChildGroups { get; }

        GroupActionInfo FirstActionInfo { get; }

        GroupActionInfo SecondActionInfo { get; }
    }
}
