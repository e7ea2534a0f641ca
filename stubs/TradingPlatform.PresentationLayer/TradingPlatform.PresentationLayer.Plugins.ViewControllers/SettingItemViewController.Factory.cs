// Stand-in for the trading platform's API: the editor that a setting gets (a number editor for integer and double
// settings, the condition builder for a condition, the alert editor for an alert's data, the arbitrage symbol list's rows for an arbitrage setting, the plain editor for the others), initialized in its parent element (what its owner tags it with is every view controller's Tag).
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class SettingItemViewController
    {
        public static SettingItemViewController CreateController(IHtmlBindable bindedObject, SettingItem item, string parentId)
        {
            SettingItemViewController controller = item switch
            {
                SettingItemInteger => new SettingItemNumberViewController<int>(bindedObject, item, null, parentId),
                SettingItemDouble => new SettingItemNumberViewController<double>(bindedObject, item, null, parentId),
                SettingItemCondition => new Condition.SettingItemConditionViewController(bindedObject, item, parentId),
                { Value: AlertData } => new SettingItemAlertDataViewController(bindedObject, item, parentId),
                SettingItemArbitageSymbols => new SymboSetting.ArbitarageContainerViewController(bindedObject, item, parentId),
                _ => new SettingItemViewController(bindedObject, item, null, parentId),
            };
            controller.Initialize();
            return controller;
        }
    }
}
