/*
 * Builds a tree of view controllers that mirrors a settings group hierarchy, with each controller
 * bound to an HTML template element through BindedObject. Initializing a controller creates,
 * initializes and populates one child per non-hidden child group inside its "_groups" container.
 * It also wires each child's Dropping and ActionCalled events to re-raise on the parent, so
 * listeners on the root hear events from the whole subtree. Name, Selected and Collapsed push
 * their state into the HTML as label text or CSS classes, and the action buttons report their
 * results upward through ActionCalled.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using App.Text;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding.Mvvm;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace SettingsScreen.ViewControllers
{
    internal class SettingsGroupViewController : TemplateViewController
    {
        public ISettingsGroup SettingsGroup { get; private set; }

        private const string GroupClass = "group";
        private const string PlusClass = "plus";
        private const string TrashClass = "trash";
        private const string DuplicateClass = "duplicate";
        private const string HoverTrashClass = "hoverTrash";

        private string name;
        private bool selected;
        private bool collapsed;

        /// <summary>
        /// The setter skips unchanged values; otherwise it writes the text into the element named
        /// by LabelId.
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                if (name == value)
                    return;
                name = value;
                BindedObject.UpdateHtml(LabelId, HtmlAction.Text, name);
            }
        }

        /// <summary>
        /// Adds or removes the "selected" class on the group element, and only when the value
        /// actually changes.
        /// </summary>
        public bool Selected
        {
            get { return selected; }
            set
            {
                if (selected == value)
                    return;
                selected = value;
                BindedObject.UpdateHtml(ElementId, (selected ? HtmlAction.SetClass : HtmlAction.RemoveClass), "selected");
            }
        }

        /// <summary>
        /// Unlike Name and Selected, this setter has no equality check, so it always stores the
        /// value. It only touches the HTML when there are child controllers, so a leaf group never
        /// gets the "collapsed" class.
        /// </summary>
        public bool Collapsed
        {
            get { return collapsed; }
            set
            {
                collapsed = value;
                if (childControllers.Count <= 0)
                    return;
                BindedObject.UpdateHtml(ElementId, (collapsed ? HtmlAction.SetClass : HtmlAction.RemoveClass), "collapsed");
            }
        }

        public event ViewControllerEventHandler Collapsing;
        public event ViewControllerEventHandler Dropping;

        /// <summary>
        /// Owned by this controller: it is filled in OnInitialize, then disposed and cleared in
        /// Dispose.
        /// </summary>
        private readonly List<SettingsGroupViewController> childControllers;
        /// <summary>
        /// Null for the root controller; CollapseParents and Reveal walk this link upward until
        /// they reach it.
        /// </summary>
        private readonly SettingsGroupViewController parentController;

        /// <summary>
        /// False only when the group implements ISettingsGroupCollapseBehaviour and reports
        /// AlwaysExpanded. A group that lacks the interface yields null, which differs from
        /// AlwaysExpanded, so it gives true.
        /// </summary>
        public bool IsNeedAutoCollapse => !((SettingsGroup as ISettingsGroupCollapseBehaviour)?.CollapseBehaviour == SettingsGroupCollapseBehaviour.AlwaysExpanded);

        private readonly string collapseElementId;
        private readonly string groupsElementId;
        private readonly string firstActionButtonId;
        private readonly string secondActionButtonId;

        protected override string MainElementId => ElementId;

        public event Action<GroupActionInfo, string> ActionCalled;

        /// <summary>
        /// The element ids are derived from ElementId, which the base constructor has already set
        /// by the time this body runs. For example, ElementId "g1" gives "g1_collapse" and
        /// "g1_groups".
        /// </summary>
        public SettingsGroupViewController(IHtmlBindable bindable, string parentElementId, ISettingsGroup settingsGroup, SettingsGroupViewController parent)
            : base(bindable, StringTable.GroupTemplateName(), parentElementId)
        {
            SettingsGroup = settingsGroup;
            parentController = parent;
            childControllers = new List<SettingsGroupViewController>();
            collapseElementId = ElementId + "_collapse";
            groupsElementId = ElementId + "_groups";
            firstActionButtonId = ElementId + "_firstActionButton";
            secondActionButtonId = ElementId + "_secondActionButton";
        }

        protected override void OnPopulate()
        {
            base.OnPopulate();
            UpdateActionButton(SettingsGroup.FirstActionInfo, firstActionButtonId);
            UpdateActionButton(SettingsGroup.SecondActionInfo, secondActionButtonId);
            // The "duplicate" class marks the group element only when both action infos are
            // present.
            if (SettingsGroup.FirstActionInfo != null && SettingsGroup.SecondActionInfo != null)
                BindedObject.UpdateHtml(ElementId, HtmlAction.SetClass, "duplicate");
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Children are built here, before SubscribeEvents or AddClickHandler can reach them,
            // and each child is fully initialized and populated before the next child is created.
            foreach (ISettingsGroup group in SettingsGroup.ChildGroups)
            {
                // A SettingItemGroup with VisibilityMode.Hidden gets no controller, so it is
                // skipped by every later recursion as well.
                if (group is SettingItemGroup testingItemGroup && testingItemGroup.VisibilityMode == VisibilityMode.Hidden)
                    continue;
                SettingsGroupViewController childController = new SettingsGroupViewController(BindedObject, groupsElementId, group, this);
                childController.Initialize();
                childController.Populate();
                // Subscribing to the child's events lets drops and action results from any depth
                // bubble up to the root.
                childController.Dropping += OnChildDropping;
                childController.ActionCalled += OnChildActionCalled;
                childControllers.Add(childController);
            }
            // The collapse button gets "empty" when there are no visible children, and "collapsed"
            // when there are some.
            BindedObject.UpdateHtml(collapseElementId, (childControllers.Count > 0 ? HtmlAction.RemoveClass : HtmlAction.SetClass), "empty");
            BindedObject.UpdateHtml(collapseElementId, (childControllers.Count > 0 ? HtmlAction.SetClass : HtmlAction.RemoveClass), "collapsed");
            // Groups start expanded. This removes "collapsed" from the group element, but only
            // when there are children, because of the guard in the setter.
            Collapsed = false;
        }

        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();
            BindedObject.AddEventHandler(ElementId, "drag_drop_order", OnCollapsingEvent, true, StringTable.EventHandlerScope());
            BindedObject.AddEventHandler(ElementId, "drag_drop", OnDroppingEvent, true, StringTable.EventHandlerScope());
            BindedObject.AddEventHandler(collapseElementId, "click", OnCollapseButtonEvent, true, StringTable.EventHandlerScope());
            // The button click handlers are registered only for action infos that exist, while
            // UnsubscribeEvents removes all of them unconditionally.
            if (SettingsGroup.FirstActionInfo != null)
                BindedObject.AddEventHandler(firstActionButtonId, "click", OnFirstActionButtonEvent, true, StringTable.EventHandlerScope());
            if (SettingsGroup.SecondActionInfo != null)
                BindedObject.AddEventHandler(secondActionButtonId, "click", OnSecondActionButtonEvent, true, StringTable.EventHandlerScope());
        }

        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            BindedObject.RemoveEventHandler(ElementId, "drag_drop_order", OnCollapsingEvent);
            BindedObject.RemoveEventHandler(ElementId, "drag_drop", OnDroppingEvent);
            BindedObject.RemoveEventHandler(collapseElementId, "click", OnCollapseButtonEvent);
            BindedObject.RemoveEventHandler(firstActionButtonId, "click", OnFirstActionButtonEvent);
            BindedObject.RemoveEventHandler(secondActionButtonId, "click", OnSecondActionButtonEvent);
        }

        public override void Localize()
        {
            base.Localize();
            // Looks up SettingsGroup.Text in the localization group. The Name setter then updates
            // the label, and the loop repeats the process down the subtree.
            Name = loc._(SettingsGroup.Text, null, StringTable.LocalizationGroup());
            foreach (SettingsGroupViewController group in childControllers)
                group.Localize();
        }

        public override void Dispose()
        {
            base.Dispose();
            // Children are disposed after the base controller, then the list is cleared so the
            // disposed controllers are no longer reachable.
            foreach (SettingsGroupViewController group in childControllers)
                group.Dispose();
            childControllers.Clear();
        }

        /// <summary>
        /// Raised by the element's "drag_drop_order" event.
        /// </summary>
        private void OnCollapsingEvent(string eventName, object data)
        {
            Collapsing?.Invoke(this, new EventArgs());
        }

        private void OnDroppingEvent(string eventName, object data)
        {
            Dropping?.Invoke(this, new EventArgs());
        }

        private void OnChildDropping(ViewController sender, EventArgs args)
        {
            // Forwards the original sender rather than this controller, so a listener at the root
            // learns which nested group was dropped.
            Dropping?.Invoke(sender, args);
        }

        private void OnCollapseButtonEvent(string eventName, object data)
        {
            // Groups whose behaviour is AlwaysExpanded ignore the collapse button.
            if (IsNeedAutoCollapse)
                Collapsed = !Collapsed;
        }

        private void OnFirstActionButtonEvent(string eventName, object data)
        {
            ExecuteAction(SettingsGroup.FirstActionInfo);
        }

        private void OnSecondActionButtonEvent(string eventName, object data)
        {
            ExecuteAction(SettingsGroup.SecondActionInfo);
        }

        private void ExecuteAction(GroupActionInfo actionInfo)
        {
            if (actionInfo == null)
                return;
            // With confirmation, the action does not run here. It is wrapped in a delegate that
            // the confirmation plugin receives, and ActionCalled is raised only when that delegate
            // is invoked.
            if (actionInfo.NeedActionConfirmation)
            {
                Rectangle bounds = Bounds;
                // The plugin is anchored relative to the top-right of this controller's bounds.
                // For example, Right 300 and Top 100 give the point (265, 60).
                Point point = new Point(bounds.Right - 35, bounds.Top - 40);
                Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
                {
                    Name = StringTable.ConfirmationPluginName(),
                    Parameters = (new PluginParameters().Add("target", point).Add("text", loc._(actionInfo.ConfirmationText, null, StringTable.LocalizationGroup())).Add("action", new Action(() => ActionCalled?.Invoke(actionInfo, actionInfo.Action?.Invoke(actionInfo)))))
                });
            }
            else
                ActionCalled?.Invoke(actionInfo, actionInfo.Action?.Invoke(actionInfo));
        }

        private void UpdateActionButton(GroupActionInfo actionInfo, string buttonId)
        {
            if (actionInfo == null)
                return;
            // Any IconType other than Trash, Duplicate or Custom adds no icon class.
            switch (actionInfo.IconType)
            {
                case IconType.Trash:
                    BindedObject.UpdateHtml(buttonId, HtmlAction.SetClass, "trash");
                    break;
                case IconType.Duplicate:
                    BindedObject.UpdateHtml(buttonId, HtmlAction.SetClass, "duplicate");
                    break;
                case IconType.Custom:
                    BindedObject.UpdateHtml(buttonId, HtmlAction.SetClass, "plus");
                    break;
            }
            // The tooltip is set only when non-empty, so an earlier tooltip is not cleared by an
            // empty one.
            if (!string.IsNullOrEmpty(actionInfo.Tooltip))
                BindedObject.UpdateHtml(buttonId, HtmlAction.Tooltip, actionInfo.Tooltip);
        }

        /// <summary>
        /// Searches depth first, checking this group before its children, and returns the first
        /// match or null. It compares the raw SettingsGroup.Text, not the localized Name.
        /// </summary>
        public SettingsGroupViewController FindController(string groupText)
        {
            if (SettingsGroup.Text == groupText)
                return this;
            if (childControllers.Count > 0)
            {
                foreach (SettingsGroupViewController testingViewController in childControllers)
                {
                    SettingsGroupViewController testingViewController1 = testingViewController.FindController(groupText);
                    if (testingViewController1 != null)
                        return testingViewController1;
                }
            }
            return null;
        }

        /// <summary>
        /// Sets Collapsed to true on every ancestor up to the root, recursively. Ancestors that
        /// have children always have at least this one, so the class change reaches their HTML.
        /// </summary>
        public void CollapseParents()
        {
            if (parentController != null)
            {
                parentController.Collapsed = true;
                parentController.CollapseParents();
            }
        }

        private void OnChildActionCalled(GroupActionInfo actionInfo, string result)
        {
            ActionCalled?.Invoke(actionInfo, result);
        }

        /// <summary>
        /// The screen's handler of a click on this group or on any group inside it (the sender is the group clicked).
        /// </summary>
        public void AddClickHandler(ViewControllerEventHandler handler)
        {
            // The handler is attached to this group's "_label" element and always receives this
            // controller as the sender.
            BindedObject.AddEventHandler(ElementId + "_label", JavaScriptEvent.Click, (id, data) => handler(this, EventArgs.Empty));
            // Only children that exist at call time receive the handler, so this should run after
            // OnInitialize.
            foreach (SettingsGroupViewController child in childControllers)
                child.AddClickHandler(handler);
        }

        /// <summary>
        /// Because children forward their ActionCalled, a handler added on the root hears actions
        /// from every group in the tree.
        /// </summary>
        public void AddGroupActionHandler(Action<GroupActionInfo, string> handler) => ActionCalled += handler;

        public SettingsGroupViewController FindGroup(string groupText) => FindController(groupText);

        /// <summary>
        /// Expands the groups that hold this one, so that it shows.
        /// </summary>
        public void Reveal()
        {
            // The iterative counterpart of CollapseParents: it expands every ancestor, leaving
            // this group's own Collapsed state unchanged.
            for (var parent = parentController; parent != null; parent = parent.parentController)
                parent.Collapsed = false;
        }
    }
}
