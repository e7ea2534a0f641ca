/*
 * Manages a list of up to five custom actions inside an HTML template. For each entry in the
 * shared actions list whose type is registered, it creates a CustomActionTemplateViewController
 * under the open part. Those children are added, removed or rebuilt in response to their own
 * events and to the add buttons. After a removal or a type change, the actions list is rewritten
 * from the children's ActionWrapper values in order and OnValueChanged is called. OnAddAction and
 * OnRemoveAction report single additions and removals. While no child exists, a placeholder
 * template with its own add link sits in the open part and is removed once an action is added.
 */
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins.CustomActions;
using System;
using TradingPlatform.PresentationLayer.Plugins.CustomActions.Table;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers.CustomActions
{
    /// <summary>
    /// <see cref="TemplateViewController"/> for container that can contain <see cref="CustomActionTemplateViewController"/>.
    /// </summary>
    public class CustomActionsContainerTemplateViewController : TemplateViewController
    {
        /// <summary>
        /// List of all custom action types that user can create
        /// </summary>
        public static List<CustomActionType> RegisteredActions = new List<CustomActionType>()
        {
            CustomActionType.Message,
            CustomActionType.Sound,

            // Visual
            CustomActionType.ColoringCell,
            CustomActionType.ColoringRow,

            // Trading

            // Orders
            CustomActionType.PlaceOrder,
            CustomActionType.PlaceBuyMarkerOrder,
            CustomActionType.PlaceSellMarkerOrder,
            CustomActionType.CancelAllOrders,
            CustomActionType.CancelBuyOrders,
            CustomActionType.CancelSellOrders,
            CustomActionType.CancelLimitOrders,
            CustomActionType.CancelStopOrders,

            // Positions
            CustomActionType.CloseAllPositions,
            CustomActionType.ClosePositionBySymbol,
            CustomActionType.CloseNegativePositions,
            CustomActionType.ClosePositivePositions,
            CustomActionType.CloseLongPositions,
            CustomActionType.CloseShortPositions,

            // Flatten
            CustomActionType.Flatten,

            // Webhook
            CustomActionType.Webhook,
        };

        /// <summary>
        /// List of <see cref="ActionWrapper"/> that describes instances of type <see cref="CustomAction"/>
        /// </summary>
        public List<ActionWrapper> actions;

        /// <summary>
        /// List of nested <see cref="CustomActionTemplateViewController"/> that this <see cref="CustomActionsContainerTemplateViewController"/> contains
        /// </summary>
        public List<CustomActionTemplateViewController> actionViewControllers;

        #region Fields
        
        private bool IsCollapsed
        {
            get => isCollapsed;
            set
            {
                // Skips equal values so the HTML class is only touched on a real change.
                if (isCollapsed == value)
                    return;

                isCollapsed = value;
                // Setting true removes COLLAPSED_CLASS from the element and setting false adds it;
                // PartViewController_Click flips this and adding an action forces it to false.
                BindedObject.UpdateHtml(ElementId, isCollapsed ? HtmlAction.RemoveClass : HtmlAction.AddClass, WEB_UI_THEME.COLLAPSED_CLASS);
            }
        }

        /// <summary>
        /// Maximum amount of nested <see cref="CustomActionType"/> instances in this container
        /// </summary>
        private const int ACTIONS_MAX = 5;

        /// <summary>
        /// Suffixes appended to ElementId to address parts of the template; for an ElementId of
        /// "c1", the add button is "c1AddButton" and the children's host is "c1open". PART_ID_TEXT
        /// is used as the localization prefix.
        /// </summary>
        private const string PART_ID_ALERT_ITEMS = "alert_items";
        private const string PART_ID_OPEN = "open";
        private const string PART_ID_ITEMS = "items";
        private const string PART_ID_ADD = "add";
        private const string PART_ID_COLLAPSE = "collapse";
        private const string PART_ID_LABEL = "label";
        private const string PART_ID_EMPTY_CONTENT = "emptyContent";
        private const string PART_ID_ADD_BUTTON = "AddButton";
        private const string PART_ID_TEXT = "text";

        private readonly ButtonViewController addButtonViewController;
        private readonly ButtonViewController collapseButtonViewController;
        private readonly LabelViewController emptyContentLabelViewController;
        private readonly List<ColumnBaseInformation> columns;
        private bool isCollapsed;

        #endregion Fields

        #region Events

        /// <summary>
        /// Called to notify subscribers, that new <see cref="CustomActionType"/> is about to be saved in container
        /// </summary>
        public event Action<ActionWrapper> OnAddAction;

        /// <summary>
        /// Called to notify subscribers, that <see cref="CustomActionType"/> is about to be removed from container
        /// </summary>
        public event Action<ActionWrapper> OnRemoveAction;

        #endregion Events

        #region Initialization

        /// <summary>
        /// Creates instance of <see cref="CustomActionsContainerTemplateViewController"/>
        /// </summary>
        /// <param name="bindedObject"><see cref="IHtmlBindable"/></param>
        /// <param name="actions">List of <see cref="ActionWrapper"/> that describes instances of type <see cref="CustomAction"/></param>
        /// <param name="columns">List of columns</param>
        /// <param name="parentId">id of the parent</param>
        public CustomActionsContainerTemplateViewController(IHtmlBindable bindedObject, List<ActionWrapper> actions, List<ColumnBaseInformation> columns, string parentId = null)
            : base(bindedObject, WEB_UI_THEME.CUSTOM_ACTIONS_CONTAINER_TEMPLATE, parentId)
        {
            // The list is kept by reference, so removing an action clears and refills the caller's
            // list in place; changing an action's type also refills it in place.
            this.actions = actions;
            // Handed to every child created in AddAction.
            this.columns = columns;

            // Rebuilt from scratch on each OnPopulate; its order is the order written back into
            // actions.
            actionViewControllers = new List<CustomActionTemplateViewController>();

            // The three part controllers are created here but only wired and given texts in
            // OnInitialize.
            addButtonViewController = new ButtonViewController(BindedObject, ElementId + PART_ID_ADD_BUTTON);
            collapseButtonViewController = new ButtonViewController(BindedObject, ElementId + PART_ID_COLLAPSE);
            emptyContentLabelViewController = new LabelViewController(BindedObject, ElementId + PART_ID_EMPTY_CONTENT);
        }

        /// <inheritdoc/>
        protected override void OnInitialize()
        {
            base.OnInitialize();

            // The add button adds a default action; the collapse button only toggles IsCollapsed.
            addButtonViewController.Initialize();
            addButtonViewController.Click += AddButtonViewController_Click;

            collapseButtonViewController.Initialize();
            collapseButtonViewController.Click += PartViewController_Click;

            emptyContentLabelViewController.Initialize();

            // Sets texts after the part controllers are initialized, so the labels exist before
            // the first Populate.
            Localize();
        }
        #endregion Initialization

        #region Viewable

        /// <inheritdoc/>
        protected override void OnPopulate()
        {
            base.OnPopulate();

            // Old children are disposed and dropped before new ones are made, so a repopulate
            // never shows the same action twice.
            foreach (CustomActionTemplateViewController actionViewController in actionViewControllers)
                actionViewController.Dispose();

            actionViewControllers.Clear();

            // Clears the children's host, including any placeholder inserted earlier, before
            // children are inserted again.
            BindedObject.UpdateHtml(ElementId + PART_ID_OPEN, HtmlAction.SetInnerHtml, string.Empty);

            addButtonViewController.Populate();
            collapseButtonViewController.Populate();
            emptyContentLabelViewController.Populate();

            // Reads actions, so callers that change the list must do so before calling this
            // method, as ActionViewController_OnActionTypeChanged does.
            foreach (ActionWrapper action in actions)
            {
                // The action type is taken from the setting named NAME_TYPE and cast to
                // CustomActionType.
                CustomActionType type = (CustomActionType)action.Settings.GetItemByName(NAME_TYPE).Value;
                // Wrappers of types not in RegisteredActions get no child, but they stay in
                // actions until a removal or type change rewrites that list from the children.
                if (!RegisteredActions.Contains(type))
                    continue;

                // After this loop, the empty placeholder is inserted only when no child was
                // created.
                AddAction(type, action.Settings);
            }

            //If no actions, create empty container
            CollapseButtonViewController_Click(!actionViewControllers.Any());
        }

        /// <inheritdoc/>
        protected override void UpdateEnability()
        {
            // The add button receives the container's Enabled directly here, so the limit check in
            // UpdateAddButtonEnability is not applied until the next add or remove.
            foreach (CustomActionTemplateViewController actionViewController in actionViewControllers)
                actionViewController.Enabled = Enabled;

            addButtonViewController.Enabled = Enabled;
            collapseButtonViewController.Enabled = Enabled;

            base.UpdateEnability();
        }

        /// <inheritdoc/>
        protected override void UpdateVisibility()
        {
            base.UpdateVisibility();

            // Hides or shows the whole children host together with each child.
            BindedObject.UpdateHtml(ElementId + PART_ID_OPEN, HtmlAction.SetVisible, Visible.ToString());

            foreach (CustomActionTemplateViewController actionViewController in actionViewControllers)
                actionViewController.Visible = Visible;

            addButtonViewController.Visible = Visible;
            collapseButtonViewController.Visible = Visible;
            emptyContentLabelViewController.Visible = Visible;
        }

        /// <inheritdoc/>
        public override void Localize()
        {
            base.Localize();

            // All texts are looked up with the PART_ID_TEXT prefix.
            addButtonViewController.Tooltip = loc._(STR.ADD, prefix: PART_ID_TEXT);
            addButtonViewController.Text = loc._(STR.ADD_, prefix: PART_ID_TEXT);
            emptyContentLabelViewController.Text = loc._(STR.NONE_ITEMS, prefix: PART_ID_TEXT);
            collapseButtonViewController.Tooltip = loc._(STR.COLLAPSE, prefix: PART_ID_TEXT);

            // Also relocalizes the placeholder parts, which exist only while no action is shown.
            SetLocalizedParts();
        }
        #endregion Viewable

        #region Disposable
        /// <inheritdoc/>
        public override void Dispose()
        {
            // Handlers are detached before each controller is disposed.
            collapseButtonViewController.Click -= PartViewController_Click;
            collapseButtonViewController.Dispose();

            addButtonViewController.Click -= AddButtonViewController_Click;
            addButtonViewController.Dispose();

            foreach (CustomActionTemplateViewController actionViewController in actionViewControllers)
            {
                // Only ValueChanged is detached from children here.
                actionViewController.ValueChanged -= ActionViewController_ValueChanged;
                actionViewController.Dispose();
            }

            // The base dispose runs last, after every part and child has been released.
            base.Dispose();
        }
        #endregion Disposable

        #region Helpers

        /// <summary>
        /// Create <see cref="CustomActionTemplateViewController"/> associated with <paramref name="actionType"/> <see cref="CustomActionType"/>
        /// </summary>
        /// <param name="actionType"><see cref="CustomActionType"/></param>
        private void AddAction(CustomActionType actionType, IList<SettingItem> settings)
        {
            // The factory picks the controller for the action type; it places the child in the
            // open part and lets it use columns.
            CustomActionTemplateViewController actionViewController = CustomActionTemplateViewController.Create(BindedObject, actionType, settings, columns, ElementId + PART_ID_OPEN);
            // A null result leaves the container unchanged, so that type gets no entry.
            if (actionViewController == null)
                return;

            // The child is initialized and populated before handlers are attached, so work done
            // during its setup does not reach this container's handlers.
            actionViewController.Initialize();
            actionViewController.Populate();
            actionViewController.ValueChanged += ActionViewController_ValueChanged;
            actionViewController.ActionTypeChanged += ActionViewController_OnActionTypeChanged;
            actionViewController.OnRemove += ActionViewController_OnRemove;

            // The list count is what ACTIONS_MAX is checked against.
            actionViewControllers.Add(actionViewController);
        }
        #endregion Helpers

        #region Handlers

        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();

            // Removes the click handler routed to ActionViewController_Collapse, using the id of
            // the open part.
            BindedObject.RemoveEventHandler(ElementId + PART_ID_OPEN, UI_EVENT.ON_CLICK, ActionViewController_Collapse);
        }

        private void PartViewController_Click(object data, EventArgs e)
        {
            IsCollapsed = !IsCollapsed;
        }

        private void ActionViewController_OnActionTypeChanged(CustomActionTemplateViewController obj)
        {
            // Collects every child's current ActionWrapper in display order, so the changed
            // child's new settings replace its old entry.
            var actionWrappers = new List<ActionWrapper>();
            foreach (CustomActionTemplateViewController actionViewController in actionViewControllers)
                actionWrappers.Add(actionViewController.ActionWrapper);

            // Refills in place so the caller's list reference sees the change.
            actions.Clear();
            actions.AddRange(actionWrappers);

            // Raised before repopulating; subscribers see the rewritten list.
            OnValueChanged();

            //Repopulate
            OnPopulate();
        }

        /// <summary>
        /// Any change inside a child is reported as a change of this container.
        /// </summary>
        private void ActionViewController_ValueChanged(ViewController sender)
        {
            //Redirect
            OnValueChanged();
        }

        private void AddButtonViewController_Click(object sender, EventArgs e)
        {
            // The add button runs the same path as the placeholder's add link.
            CollapseButtonViewController_Click();
        }

        private void ActionViewController_OnRemove(CustomActionTemplateViewController actionViewController)
        {
            // Drops the child from the list; the wrapper order of the remaining children becomes
            // the new actions content.
            actionViewControllers.Remove(actionViewController);

            actions.Clear();
            foreach (CustomActionTemplateViewController actionViewController2 in actionViewControllers)
                actions.Add(actionViewController2.ActionWrapper);

            // Listeners see the shortened list before the placeholder and add button are updated.
            OnValueChanged();

            //If no actions, create empty container
            CollapseButtonViewController_Click(!actionViewControllers.Any());
            // Re-enables the add button once fewer than ACTIONS_MAX children remain; for example,
            // five becomes four.
            UpdateAddButtonEnability();

            //Notify that action is no more available
            OnRemoveAction?.Invoke(actionViewController.ActionWrapper);
        }

        /// <summary>
        /// Adds one ColoringRow action with default settings if the limit allows. With four
        /// children, a fifth is added and the button then disables because 5 &lt; 5 fails; with
        /// five children, nothing is added.
        /// </summary>
        private void CollapseButtonViewController_Click()
        {
            // Expanding first keeps the new action in view.
            IsCollapsed = false;

            if (actionViewControllers.Count < ACTIONS_MAX)
            {
                // ToList gives this action its own list, so the defaults list object itself is not
                // passed on; the items inside are not cloned.
                var settings = FillRowCustomAction.ColoringRowDefaultSettings.ToList();
                // The new action is not appended to actions here; it reaches subscribers through
                // OnAddAction as a new wrapper around the same settings list.
                AddAction(CustomActionType.ColoringRow, settings);

                //Notify that new action is available
                OnAddAction?.Invoke(new ActionWrapper(settings));

                // Removes the empty placeholder now that a child exists.
                CollapseButtonViewController_Click(false);
                OnValueChanged();
            }

            UpdateAddButtonEnability();
        }

        private void SetLocalizedParts()
        {
            // Targets the placeholder's add link and empty text, whose ids are ElementId + open +
            // the part suffix; its tooltip uses the add text.
            BindedObject.UpdateHtml($"{ElementId}{PART_ID_OPEN}{PART_ID_COLLAPSE}", HtmlAction.SetTooltip, loc._(STR.ADD, prefix: PART_ID_TEXT));
            BindedObject.UpdateHtml($"{ElementId}{PART_ID_OPEN}{PART_ID_COLLAPSE}", HtmlAction.SetInnerHtml, loc._(STR.COLLAPSE_, prefix: PART_ID_TEXT));
            BindedObject.UpdateHtml($"{ElementId}{PART_ID_OPEN}{PART_ID_EMPTY_CONTENT}", HtmlAction.SetInnerHtml, loc._(STR.NONE_ITEMS, prefix: PART_ID_TEXT));
        }

        /// <summary>
        /// True inserts the empty placeholder and wires its add link; false removes it and unhooks
        /// that link.
        /// </summary>
        private void CollapseButtonViewController_Click(bool isCollapse)
        {
            if (isCollapse)
            {
                // Appended at the end of the open part, so it follows anything already there.
                BindedObject.InsertTemplate(
                    WEB_UI_THEME.ALERT_ADD_REMOVE_BUTTON,
                    $"{ElementId}{PART_ID_OPEN}",
                    ElementId + PART_ID_OPEN,
                    HtmlInsertPosition.BeforeEnd);

                // A click on the placeholder's link adds an action through
                // ActionViewController_Collapse.
                BindedObject.AddEventHandler($"{ElementId}{PART_ID_OPEN}{PART_ID_COLLAPSE}", UI_EVENT.ON_CLICK, ActionViewController_Collapse);

                // Texts are set right after insertion, since the inserted parts have none yet.
                SetLocalizedParts();
            }
            else
            {
                // Removes the element inserted above by the same id, then detaches its click
                // handler.
                BindedObject.UpdateHtml($"{ElementId}{PART_ID_OPEN}", HtmlAction.RemoveElement, string.Empty);
                BindedObject.RemoveEventHandler($"{ElementId}{PART_ID_OPEN}{PART_ID_COLLAPSE}", UI_EVENT.ON_CLICK, ActionViewController_Collapse);
            }
        }

        /// <summary>
        /// Browser click on the placeholder link; the sender and data are ignored.
        /// </summary>
        private void ActionViewController_Collapse(string sender, object data)
        {
            CollapseButtonViewController_Click();
        }


        private void UpdateAddButtonEnability()
        {
            // Enabled only while fewer than ACTIONS_MAX children exist, so with five the button is
            // disabled.
            addButtonViewController.Enabled = actionViewControllers.Count < ACTIONS_MAX;
        }
        #endregion Handlers
    }
}
