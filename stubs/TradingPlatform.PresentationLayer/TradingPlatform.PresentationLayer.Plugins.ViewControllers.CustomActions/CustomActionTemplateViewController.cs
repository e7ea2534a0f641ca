// Stand-in for the trading platform's API: one custom action's row in an editor: its settings shown as setting
// editors (edits go to its wrapper); the action types that the row offers; a change of the action's type (its "Type"
// setting) is told to the owner.
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins.CustomActions;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers.ExpressionControllers;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers.ExpressionControllers.Models;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers.CustomActions
{
    public partial class CustomActionTemplateViewController : CustomExpressionItemTemplateViewController, ICustomizable
    {
        private const string ActionTemplate = "custom_action";

        private CustomActionType? shownType;

        private CustomActionTemplateViewController(IHtmlBindable bindedObject, ActionWrapper actionWrapper, string parentId)
            : base(bindedObject, ActionTemplate, new ExpressionContainerViewControllerConfig(), null, parentId)
        {
            this.ActionWrapper = actionWrapper;
            this.shownType = this.ActionType;
        }

        /// <summary>A row for the action; the table columns are those of a table's actions (none for an alert's).</summary>
        public static CustomActionTemplateViewController Create(IHtmlBindable bindedObject, ActionWrapper actionWrapper, object tableColumns, string parentId)
        {
            var controller = new CustomActionTemplateViewController(bindedObject, actionWrapper, parentId);
            controller.Customizable = controller;
            return controller;
        }

        public ActionWrapper ActionWrapper { get; }

        public CustomActionType[] RegisteredActions { get; set; } = Array.Empty<CustomActionType>();

        /// <summary>Whether the action's type is one that the row offers.</summary>
        public bool IsValid => this.ActionType is CustomActionType type && this.RegisteredActions.Contains(type);

        public event Action<CustomActionTemplateViewController> ActionTypeChanged;

        IList<SettingItem> ICustomizable.Settings
        {
            get => this.ActionWrapper.Settings;
            set
            {
                foreach (var item in value)
                    if (this.ActionWrapper.Settings.FirstOrDefault(s => s.Name == item.Name) is SettingItem own)
                        own.Value = item.Value;
                // The row's editors set the wrapper's own items before this: the type is compared with the one shown.
                if (Equals(this.shownType, this.ActionType))
                    return;
                this.shownType = this.ActionType;
                this.ActionTypeChanged?.Invoke(this);
            }
        }

        private CustomActionType? ActionType => this.ActionWrapper.Settings.FirstOrDefault(s => s.Name == Glossary.Type)?.Value is int type ? (CustomActionType)type : null;
    }
}
