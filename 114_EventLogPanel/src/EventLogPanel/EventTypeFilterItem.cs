using System;
using TradingPlatform.PresentationLayer.Plugins;

namespace EventLogPanel
{
    /// <summary>
    /// The toolbar's event-type filter: the folder's filter menu button under the names that the panel uses (its menu as
    /// items, the change handler given once the menu's items are set, its text brought up to date on Refresh).
    /// </summary>
    internal class EventTypeFilterItem : FilterMenuToolbarButton
    {
        public EventTypeFilterItem(IPlugin ownerPlugin)
            : base(ownerPlugin)
        {
        }

        public TableStringFilterMenu items => this.FilterMenu;

        public void BuildMenu(Action onFilterChanged)
        {
            this.FilterChanged += onFilterChanged;
            this.UpdateFilterStatus();
        }

        public void Refresh() => this.UpdateFilterStatus();
    }
}
