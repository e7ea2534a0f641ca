/*
 * Edits the list of condition groups held by an AlertData, keeping conditionSet.Groups and
 * groupControllers in step. OnPopulate empties the items container and rebuilds one
 * ConditionGroupViewController per model group. The add button and the empty-content link both go
 * through AddNewGroup, which adds to the model and the view; a group's RemoveRequested takes it
 * out of both. After each add or remove, the first controller is set to IF and the rest to OR. The
 * empty-content block shows only while no groups exist, and the add button turns off at
 * MaxGroupsCount.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers.TableFilterControllers
{
  public class ConditionSetViewController : TemplateViewController
  {
    private const string ToggleItemVisibilityId = "toggle_item_visibility";
    private readonly ButtonViewController addButton;
    public readonly List<ConditionGroupViewController> groupControllers;
    private readonly AlertData conditionSet;
    public readonly ButtonViewController collapserButton;
    private const string AlertEventGroup = "Alert";
    private const string EmptyContentId = "emptyContent";
    private readonly LabelViewController emptyContentLabel;
    private const string AddButtonId = "AddButton";
    private const string ItemsId = "items";
    private const string OpenId = "open";
    private const string LabelId = "label";
    /// <summary>
    /// The cap is applied in three places: AddGroupController, AddNewGroup and
    /// UpdateAddButtonEnability. If the model holds 25 groups, OnPopulate builds controllers for
    /// only the first 20 of them.
    /// </summary>
    private const int MaxGroupsCount = 20;
    private Action onAdd;
    private Action onRemove;
    private bool isCollapsed;

    /// <summary>
    /// The add and remove accessors swap the delegate with a compare-and-exchange loop. If another
    /// thread changes the field between the read and the write, the loop retries, so no
    /// subscription is lost.
    /// </summary>
    public event Action OnAdd
    {
      add
      {
        Action onAdd = this.onAdd;
        Action action;
        do
        {
          action = onAdd;
          Action comparand = (Action) System.Delegate.Combine(action, value);
          onAdd = global::System.Threading.Interlocked.CompareExchange<Action>(ref this.onAdd, comparand, action);
        }
        while (onAdd != action);
      }
      remove
      {
        Action onAdd = this.onAdd;
        Action action;
        do
        {
          action = onAdd;
          Action comparand = (Action) System.Delegate.Remove(action, value);
          onAdd = global::System.Threading.Interlocked.CompareExchange<Action>(ref this.onAdd, comparand, action);
        }
        while (onAdd != action);
      }
    }

    public event Action OnRemove
    {
      add
      {
        Action onRemove = this.onRemove;
        Action action;
        do
        {
          action = onRemove;
          Action comparand = (Action) System.Delegate.Combine(action, value);
          onRemove = global::System.Threading.Interlocked.CompareExchange<Action>(ref this.onRemove, comparand, action);
        }
        while (onRemove != action);
      }
      remove
      {
        Action onRemove = this.onRemove;
        Action action;
        do
        {
          action = onRemove;
          Action comparand = (Action) System.Delegate.Remove(action, value);
          onRemove = global::System.Threading.Interlocked.CompareExchange<Action>(ref this.onRemove, comparand, action);
        }
        while (onRemove != action);
      }
    }

    /// <summary>
    /// The setter only touches the HTML when the value actually changes. It adds or removes the
    /// "collapsed" class on this set's root element.
    /// </summary>
    private bool IsCollapsed
    {
      get => this.isCollapsed;
      set
      {
        if (this.isCollapsed == value)
          return;
        this.isCollapsed = value;
        this.BindedObject.UpdateHtml(this.ElementId, this.isCollapsed ? HtmlAction.AddClass : HtmlAction.RemoveClass, "collapsed");
      }
    }

    public ConditionSetViewController(
      IHtmlBindable bindedObject,
      AlertData conditionSet,
      string templateName = "conditions_list",
      string parentId = null)
      : base(bindedObject, templateName, parentId)
    {
      this.conditionSet = conditionSet;
      this.groupControllers = new List<ConditionGroupViewController>();
      // Child ids are this.ElementId plus a suffix, so the buttons and label are scoped to this
      // set's element.
      this.addButton = new ButtonViewController(this.BindedObject, this.ElementId + "AddButton");
      this.addButton.Click += new EventHandler(this.OnAddButtonClick);
      this.collapserButton = new ButtonViewController(this.BindedObject, this.ElementId + "toggle_item_visibility");
      this.emptyContentLabel = new LabelViewController(this.BindedObject, this.ElementId + "emptyContent");
    }

    protected override void OnInitialize()
    {
      base.OnInitialize();
      // Right after construction this list is empty. Controllers created later by
      // AddGroupController are initialized there instead.
      foreach (ViewController groupController in this.groupControllers)
        groupController.Initialize();
      this.addButton.Initialize();
      this.collapserButton.Initialize();
      this.collapserButton.Click += new EventHandler(this.OnCollapserClick);
      this.Localize();
    }

    public override void Localize()
    {
      base.Localize();
      this.addButton.Text = loc._("Add condition", null, "TableFilterControllers");
      this.addButton.Tooltip = string.Format(loc._("{0}  group", null, "TableFilterControllers"), loc._("Add", null, "TableFilterControllers"));
      this.emptyContentLabel.Text = loc._("Please specify conditions or the alert will be triggered. Use + button below.", null, "TableFilterControllers");
      this.collapserButton.Tooltip = loc._("Show or hide all items", null, "TableFilterControllers");
    }

    protected override void OnPopulate()
    {
      base.OnPopulate();
      // Clearing both the markup and the list first lets a repeated Populate rebuild from the
      // model without duplicates. Each rebuilt group still raises OnAdd.
      this.BindedObject.UpdateHtml(this.ElementId + "items", HtmlAction.SetInnerHtml, string.Empty);
      this.groupControllers.Clear();
      this.collapserButton.Populate();
      foreach (ConditionGroup group in this.conditionSet.Groups)
        this.AddGroupController(group);
      this.addButton.Populate();
      this.SetEmptyContentVisible(!this.groupControllers.Any<ConditionGroupViewController>());
    }

    /// <summary>
    /// Pushes this controller's Enabled state to the add button and to every group before the base
    /// class updates itself.
    /// </summary>
    protected override void UpdateEnability()
    {
      this.addButton.Enabled = this.Enabled;
      foreach (TemplateViewController groupController in this.groupControllers)
        groupController.Enabled = this.Enabled;
      base.UpdateEnability();
    }

    protected override void UnsubscribeEvents()
    {
      this.BindedObject.RemoveEventHandler("toggle_item_visibility", "Alert", new JavaScriptHandler(this.OnAddConditionRequested));
      base.UnsubscribeEvents();
    }

    private void OnCollapserClick(object sender, EventArgs e) => this.IsCollapsed = !this.IsCollapsed;

    private void AddGroupController(ConditionGroup group)
    {
      if (this.groupControllers.Count >= MaxGroupsCount)
        return;
      ConditionGroupViewController controller = new ConditionGroupViewController(this.BindedObject, group, this.conditionSet.Columns, this.conditionSet.TableDictionary, this.ElementId + "items");
      controller.RemoveRequested += new Action<ConditionGroupViewController>(this.OnGroupRemoveRequested);
      controller.ValueChanged += new ViewControllerValueChangedHandler(this.OnGroupValueChanged);
      controller.Initialize();
      controller.Populate();
      // The type is chosen before the Add, so the list does not yet hold this controller. Only the
      // first group gets IF: adding a third group to two existing ones finds Any() true and sets
      // OR.
      controller.ConditionControllerType = !this.groupControllers.Any<ConditionGroupViewController>() ? ConditionControllerType.IF : ConditionControllerType.OR;
      this.groupControllers.Add(controller);
      // The delegate is copied to a local, so the null check and the call use the same instance.
      Action onAdd = this.onAdd;
      if (onAdd == null)
        return;
      onAdd();
    }

    private void OnGroupValueChanged(ViewController sender) => this.OnValueChanged((EventArgs) null);

    private void OnAddButtonClick(object sender, EventArgs e) => this.AddNewGroup();

    private void OnGroupRemoveRequested(ConditionGroupViewController controller)
    {
      // The group leaves both the view list and the model. Relabelling then promotes the next
      // group when the IF group is removed: from [A IF, B OR, C OR], removing A leaves B IF and C
      // OR. Dropping below the cap re-enables the add button.
      this.groupControllers.Remove(controller);
      this.conditionSet.Groups.Remove(controller.conditionGroup);
      this.SetEmptyContentVisible(!this.groupControllers.Any<ConditionGroupViewController>());
      this.UpdateControllerTypes();
      this.UpdateAddButtonEnability();
      // Raised only when at least one OnRemove subscriber is attached.
      this.onRemove?.Invoke();
    }

    private void OnAddConditionRequested(string id, object data) => this.AddNewGroup();

    /// <summary>
    /// Element ids are built by joining ElementId, "AddButton" and "emptyContent" with "__|__". The
    /// clickable link adds ToggleItemVisibilityId, while the label appends LabelId with no
    /// separator. Showing inserts the template at the end of the items container and wires the
    /// link's "open" event to AddNewGroup. Hiding removes the element and unhooks that handler.
    /// </summary>
    private void SetEmptyContentVisible(bool visible)
    {
      if (visible)
      {
        this.BindedObject.InsertTemplate(EmptyContentId, $"{this.ElementId}{"__|__"}{"AddButton"}{"__|__"}{EmptyContentId}", this.ElementId + "items", HtmlInsertPosition.BeforeEnd);
        this.BindedObject.AddEventHandler($"{this.ElementId}{"__|__"}{"AddButton"}{"__|__"}{EmptyContentId}{"__|__"}{ToggleItemVisibilityId}", "Alert", new JavaScriptHandler(this.OnAddConditionRequested), true, OpenId);
        this.BindedObject.UpdateHtml($"{this.ElementId}{"__|__"}{"AddButton"}{"__|__"}{EmptyContentId}{"__|__"}{ToggleItemVisibilityId}", HtmlAction.SetTooltip, loc._("Press this button to add new condition group", null, "TableFilterControllers"));
        this.BindedObject.UpdateHtml($"{this.ElementId}{"__|__"}{"AddButton"}{"__|__"}{EmptyContentId}{"__|__"}{ToggleItemVisibilityId}", HtmlAction.SetInnerHtml, loc._("Press this button to add new condition group", null, "TableFilterControllers"));
        this.BindedObject.UpdateHtml($"{this.ElementId}{"__|__"}{"AddButton"}{"__|__"}{EmptyContentId}{LabelId}", HtmlAction.SetInnerHtml, loc._("Add", null, "TableFilterControllers") + " +");
      }
      else
      {
        this.BindedObject.UpdateHtml($"{this.ElementId}{"__|__"}{"AddButton"}{"__|__"}{EmptyContentId}", HtmlAction.RemoveElement, string.Empty);
        this.BindedObject.RemoveEventHandler($"{this.ElementId}{"__|__"}{"AddButton"}{"__|__"}{EmptyContentId}{"__|__"}{ToggleItemVisibilityId}", "Alert", new JavaScriptHandler(this.OnAddConditionRequested));
      }
    }

    private void AddNewGroup()
    {
      if (this.groupControllers.Count >= MaxGroupsCount)
        return;
      // The list is expanded so the newly added group is visible.
      this.IsCollapsed = false;
      ConditionGroup conditionGroup = new ConditionGroup();
      // A new group starts with one condition on the first column. First() throws
      // InvalidOperationException if Columns is empty.
      conditionGroup.ConditionItems.Add(new ConditionItem()
      {
        Column = this.conditionSet.Columns.First<ColumnBaseInformation>()
      });
      // The controller is created before the group is added to the model; at the cap
      // this method has already returned, so no group is added to conditionSet.Groups.
      this.AddGroupController(conditionGroup);
      this.conditionSet.Groups.Add(conditionGroup);
      // Parents are told the model changed before the empty block, labels and add button are
      // brought up to date.
      this.OnValueChanged((EventArgs) null);
      this.SetEmptyContentVisible(false);
      this.UpdateControllerTypes();
      this.UpdateAddButtonEnability();
    }

    private void UpdateControllerTypes()
    {
      // With no groups there is nothing to relabel, and First() below would throw.
      if (!this.groupControllers.Any<ConditionGroupViewController>())
        return;
      this.groupControllers.ForEach(controller => controller.ConditionControllerType = ConditionControllerType.OR);
      this.groupControllers.First<ConditionGroupViewController>().ConditionControllerType = ConditionControllerType.IF;
    }

    private void UpdateAddButtonEnability() => this.addButton.Enabled = this.groupControllers.Count < MaxGroupsCount;
  }
}
