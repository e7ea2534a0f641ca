using System;
using StringTables;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;

namespace ConnectionScreenPlugin
{
    // What the connection menus (ConnectionMenu, GroupConnectionMenu) call on their base under other names than the item
    // controller has them.
    internal partial class ConnectionMenuItem
    {
        /// <summary>What a click on the item does with its connection (the screen selects it).</summary>
        protected Action<ConnectionInfo> ConnectionInfoRemovedAction => selectAction;

        protected Action RenameAction => startReconnectionAction;

        public void Select() => Activate();

        public void RemoveElement() => RemoveFromView();

        public void ScrollIntoView() => BindedObject.UpdateHtml(ElementId, HtmlAction.ScrollIntoView, string.Empty);

        protected void UpdateView()
        {
            UpdateName();
            UpdateState();
            UpdateFavourite();
        }

        /// <summary>Marks the item as one that offers its context menu while it is shown.</summary>
        protected void UpdateContextMenu() =>
            BindedObject.UpdateHtml(ContainerId, Visible ? HtmlAction.AddClass : HtmlAction.RemoveClass, StringTable.ContextMenuClass());
    }
}
