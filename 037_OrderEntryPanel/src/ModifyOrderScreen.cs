using a;
using OrderEntryPanel.ViewModels.ModifyScreens;
using OrderEntryPanel.Views.ModifyScreens;
using System.Drawing;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.OrderEntry;

namespace OrderEntryPanel
{
    public class ModifyOrderScreen : OrderEntry<ModifyOrderViewModel, ModifyOrderScreenView>
    {
        public static PluginInfo GetInfo()
        {
            return new PluginInfo
            {
                Name = bm.쓧(),
                FolderName = bm.쓢(),
                Title = loc.key(bm.쓗()),
                TemplateName = bm.쒷(),
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
                {
                    HeaderVisible = true,
                    WindowDefaultPositionType = NativeWindowDefaultPositionType.CurrentScreenMiddle
                }
            };
        }

        public override void Initialize()
        {
            base.Initialize();

            // The window and plugin folder are handed to the model and data provider after base
            // initialization, when Window and PluginInfo are available.
            orderEntryModel.Window = Window;
            orderEntry.PluginFolder = PluginInfo.FolderName;
        }

        private protected override OrderEntryModel GetOrderEntryData(PluginParameters parameters = null)
        {
            // Without an order in the parameters the screen opens with empty modify parameters,
            // and the model's Order is not set.
            if (parameters is null || !parameters.TryGetValue(bm.쓝(), out IOrder order))
            {
                return new OrderEntryModel
                {
                    OrderParameters = new ModifyOrderRequestParameters()
                };
            }

            // The model keeps the original order so that later edits can refer back to it.
            orderEntryModel.Order = order;

            return new OrderEntryModel
            {
                OrderParameters = new ModifyOrderRequestParameters(order)
                {
                    Quantity = order.RemainingQuantity
                },
                BracketsParameters = new OrderEntryBracketsParameters
                {
                    MultipleBracketsSettings = new BracketsSettings
                    {
                        StopLossItems = order.StopLossItems,
                        TakeProfitItems = order.TakeProfitItems
                    }
                }
            };
        }

        public override Size DefaultSize => new(339, 816);
    }
}
