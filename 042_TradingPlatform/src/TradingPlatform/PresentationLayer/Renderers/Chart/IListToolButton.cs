using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    /// <summary>
    /// A toolbar button that picks one value from a list (written from its implementers, the line style, line width and
    /// selector buttons): its items, whether its list is shown, the pick of a value, and whether an item is the current one.
    /// </summary>
    internal interface IListToolButton
    {
        bool IsContextMenuExpanded { get; set; }

        IEnumerable<MenuListItem> GetItems();

        void Select(object value);

        bool Contains(MenuListItem item);
    }
}
