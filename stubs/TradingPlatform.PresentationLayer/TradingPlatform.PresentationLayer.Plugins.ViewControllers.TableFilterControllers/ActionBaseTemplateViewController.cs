// Stand-in for the trading platform's API: the base of a table alert action's own row: the action's code and its
// settings by name (the wrapper's items, so edits reach the action).
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins.CustomActions;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers.CustomActions;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers.TableFilterControllers
{
    public abstract partial class ActionBaseTemplateViewController : CustomActionTemplateViewController
    {
        protected readonly SettingsHolder settingsHolder;

        protected ActionBaseTemplateViewController(IHtmlBindable bindedObject, string templateName, TableAlertActionCodes actionType, ActionWrapper actionWrapper, string parentId)
            : base(bindedObject, templateName, actionWrapper, parentId)
        {
            this.ActionCode = actionType;
            this.settingsHolder = new SettingsHolder(actionWrapper.Settings);
        }

        public TableAlertActionCodes ActionCode { get; }
    }
}
