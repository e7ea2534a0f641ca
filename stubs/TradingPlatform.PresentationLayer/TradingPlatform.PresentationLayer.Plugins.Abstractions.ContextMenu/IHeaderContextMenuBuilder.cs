// Stand-in for the trading platform's API: adds items to the context menu of a panel's header.
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Plugins.Abstractions.ContextMenu
{
    public partial interface IHeaderContextMenuBuilder
    {
        void BuildContextMenu(List<NativeMenuItem> items);
    }
}
