/*
 * Registers an orders panel variant built on OrdersPanel. It changes only the plugin description
 * and the type of each row, which is a SymphonyOrdersPanelItem built over the order.
 */
namespace OrdersPanel.Orders.ObroVan
{
    using System.Collections.Generic;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Renderers.Table;

    public class SymphonyOrdersPanel : OrdersPanel
    {
        /// <summary>
        /// The new modifier hides the base GetInfo. FolderName and DefaultsFolderName point at
        /// OrdersDefaultPanel, while TemplateName and ShortName use this class's own name.
        /// </summary>
        public static new PluginInfo GetInfo()
        {
            return new PluginInfo()
            {
                Name = nameof(SymphonyOrdersPanel),
                Title = loc.key(LS._Orders),
                Group = PluginGroup.OrdersAndPositions,
                FolderName = nameof(OrdersDefaultPanel),
                DefaultsFolderName = nameof(OrdersDefaultPanel),
                TemplateName = nameof(SymphonyOrdersPanel),
                ShortName = nameof(SymphonyOrdersPanel),
                SortIndex = 20,
                HelpURL = LS.HelpURL_OrdersPanel,
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Panel) { BrowserUsageType = BrowserUsageType.Browser },
                CustomProperties = new Dictionary<string, object>() { { "HideInRegServer", true } }
            };
        }

        /// <summary>
        /// The expression body creates a fresh SymphonyOrdersPanelItem, with no order attached,
        /// each time the property is read.
        /// </summary>
        protected override TableItem AssociatedTableItem => new SymphonyOrdersPanelItem();

        /// <summary>
        /// Wraps one order in a SymphonyOrdersPanelItem, which the return type requires to be
        /// usable as an OrderTableItem.
        /// </summary>
        protected override OrderTableItem CreateTableItem(IOrder order)
        {
            return new SymphonyOrdersPanelItem(order);
        }
    }
}
