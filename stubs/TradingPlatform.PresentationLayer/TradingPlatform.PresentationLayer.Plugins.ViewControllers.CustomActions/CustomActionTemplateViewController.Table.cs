// Stand-in for the trading platform's API: the row of a table alert's custom action (made from the action's type and
// settings; the webhook action gets its own row with a setup button), whether it colours the table, and its remove
// button, which tells the owner.
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins.CustomActions;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers.ExpressionControllers.Models;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers.TableFilterControllers;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers.CustomActions
{
    public partial class CustomActionTemplateViewController
    {
        private ButtonViewController removeButton;

        protected CustomActionTemplateViewController(IHtmlBindable bindedObject, string templateName, ActionWrapper actionWrapper, string parentId)
            : base(bindedObject, templateName, new ExpressionContainerViewControllerConfig(), null, parentId)
        {
            this.ActionWrapper = actionWrapper;
            this.shownType = this.ActionType;
        }

        /// <summary>A row for a table alert's action of the type, offering the types of the table alerts' editor.</summary>
        public static CustomActionTemplateViewController Create(IHtmlBindable bindedObject, CustomActionType actionType, IList<SettingItem> settings, List<ColumnBaseInformation> columns, string parentId)
        {
            var wrapper = new ActionWrapper(settings);
            CustomActionTemplateViewController controller = actionType == CustomActionType.Webhook
                ? new WebhookActionTemplateViewController(bindedObject, TableAlertActionCodes.WebhookAction, wrapper, parentId)
                : Create(bindedObject, wrapper, columns, parentId);
            controller.Customizable = controller;
            controller.RegisteredActions = CustomActionsContainerTemplateViewController.RegisteredActions.ToArray();
            return controller;
        }

        public bool IsColoring => this.ActionType is CustomActionType.ColoringCell or CustomActionType.ColoringRow;

        public event Action<CustomActionTemplateViewController> OnRemove;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            this.removeButton = new ButtonViewController(this.BindedObject, this.ElementId + "remove");
            this.removeButton.Initialize();
            this.removeButton.Click += this.OnRemoveClick;
        }

        protected override void UnsubscribeEvents()
        {
            if (this.removeButton != null)
            {
                this.removeButton.Click -= this.OnRemoveClick;
                this.removeButton.Dispose();
            }
            base.UnsubscribeEvents();
        }

        private void OnRemoveClick(object sender, EventArgs e) => this.OnRemove?.Invoke(this);
    }
}
