/*
 * Shows the condition groups of a ConditionData as a capped list, with one
 * ConditionGroupViewController per ConditionSet placed under the items element. Populating clears
 * the rendered items and the controller list, rebuilds a group for each stored set, and shows an
 * empty-state placeholder when no group exists. Adding a group creates a set holding one item
 * whose first operand is the first available operand, inserts its controller, appends the set to
 * the data and removes the placeholder. Removing a group drops both the controller and its set.
 * After an add or a remove, the first group is marked IF and the rest OR, and the add button stays
 * enabled only while below the cap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Settings.Condition;
using TradingPlatform.PresentationLayer.Plugins.JsApi.Const;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers.Condition; 

public sealed class ConditionSetViewController : TemplateViewController
{
    // NOTE: 20 - fixed limit for now

    #region Constants

    private const string TOGGLE_ITEM_VISIBILITY = "toggle_item_visibility";
    private const string EMPTY_CONTENT_ID = "emptyContent_2";
    private const string ADD_BUTTON_ID = "AddButton";
    private const string ITEMS_ID = "items";
    private const string COLLAPSED_CLASS = "open";
    private const string TITLE_ID = "label";
    /// <summary>
    /// Group cap shared by InsertSet, AddSet_Clicked() and RefreshAddButtonCondition; with 20
    /// groups, 20 &lt; 20 is false, so the add button is disabled and further adds return early.
    /// </summary>
    private const int MAX_CHILDREN_LIMIT = 20;
    private const string EMPTY_STATEMENT_TEMPLATE = "if_statement_2";

    #endregion

    #region Events

    /// <summary>
    /// Raised by InsertSet, so it also fires for each group rebuilt during population, not only for
    /// user additions.
    /// </summary>
    public event Action OnAdd;
    public event Action OnRemove;

    #endregion

    #region Private fields

    /// <summary>
    /// Model shared with the caller: ConditionGroups is changed in place on add and remove so it
    /// stays in step with groupControllers.
    /// </summary>
    private readonly ConditionData _conditionData;
    /// <summary>
    /// Passed to every group; AddSet_Clicked() takes First() of it, so adding with an empty list
    /// throws InvalidOperationException.
    /// </summary>
    private readonly List<ConditionOperandBase> _operands;
    private readonly ButtonViewController _addButton;
    private readonly LabelViewController _label;
    private bool _isCollapsed;
    private readonly string _labelText;

    #endregion

    #region Protected fields
    #endregion

    #region Public fields

    public readonly List<ConditionGroupViewController> groupControllers;
    public readonly ButtonViewController collapseButton;

    #endregion

    #region Properties

    /// <summary>
    /// The setter returns when the value is unchanged to avoid a redundant HTML update; collapsing
    /// removes COLLAPSED_CLASS from the root element and expanding adds it.
    /// </summary>
    private bool IsCollapsed {
        get => _isCollapsed;
        set {
            if (_isCollapsed == value)
                return;
            _isCollapsed = value;
            BindedObject.UpdateHtml(ElementId, _isCollapsed ? HtmlAction.RemoveClass : HtmlAction.AddClass, COLLAPSED_CLASS);
        }
    }

    /// <summary>
    /// With ElementId "x" this gives "x_if_statement_2", and the placeholder's button id below
    /// becomes "x_if_statement_2_AddButton".
    /// </summary>
    private string EmptyStatementId => $"{ElementId}_{EMPTY_STATEMENT_TEMPLATE}";

    private string EmptyStatementAddButtonId => $"{EmptyStatementId}_{ADD_BUTTON_ID}";

    #endregion

    #region Construction and Destruction

    public ConditionSetViewController(
        IHtmlBindable bindedObject,
        ConditionData conditionData,
        List<ConditionOperandBase> operands,
        string labelText,
        string templateName = "conditions_list_2",
        string parentId = null
    )
        : base(bindedObject, templateName, parentId)
    {
        _conditionData = conditionData;
        _operands = operands;

        groupControllers = new List<ConditionGroupViewController>();

        // Child ids are ElementId followed directly by a suffix with no separator, which the
        // markup ids have to match.
        _addButton = new ButtonViewController(BindedObject, ElementId + ADD_BUTTON_ID);
        _addButton.Click += AddSet_Clicked;

        collapseButton = new ButtonViewController(BindedObject, ElementId + TITLE_ID);

        _label = new LabelViewController(BindedObject, ElementId + LabelViewController.LABEL_ID);

        _labelText = labelText;
    }

    #endregion

    #region Public methods

    #endregion

    #region Protected methods

    /// <summary>
    /// Only groups present at this point are initialized here; groups added later are initialized
    /// inside InsertSet.
    /// </summary>
    protected override void OnInitialize() {
        base.OnInitialize();
        foreach (ConditionGroupViewController group in groupControllers)
            group.Initialize();

        _addButton.Initialize();

        collapseButton.Initialize();
        collapseButton.Click += ToggleCollapsed_OnClick;
        
        Localize();
    }

    public override void Localize() {
        base.Localize();
        _addButton.Text = loc._("add");
        _addButton.Tooltip = string.Format(loc._("Add new {0}"), loc._("group"));
        
        _label.Text = _labelText;
        collapseButton.Tooltip = loc._("collapse/expand");
    }

    protected override void OnPopulate() {
        base.OnPopulate();
        
        // Clears the old markup and controllers first so that populating again does not duplicate
        // groups.
        BindedObject.UpdateHtml(ElementId + ITEMS_ID, HtmlAction.SetInnerHtml, string.Empty);
        groupControllers.Clear();
        
        collapseButton.Populate();

        // InsertSet skips sets past the cap, so data holding more than 20 sets shows only the
        // first 20.
        foreach (ConditionSet set in _conditionData.ConditionGroups)
            InsertSet(set);

        _addButton.Populate();

        // true inserts the empty placeholder; false removes the placeholder element and its click
        // handler.
        AddSet_Clicked(!groupControllers.Any());
    }

    /// <summary>
    /// Pushes Enabled to the add button and to each group; a later RefreshAddButtonCondition can
    /// override the add button's state.
    /// </summary>
    protected override void UpdateEnability() {
        _addButton.Enabled = Enabled;
        foreach (ConditionGroupViewController group in groupControllers)
            group.Enabled = Enabled;
        base.UpdateEnability();
    }

    protected override void UnsubscribeEvents() {
        BindedObject.RemoveEventHandler(TITLE_ID, JsApi.Const.Events.CLICK, RootSetOnChanged);
        base.UnsubscribeEvents();
    }

    #endregion

    #region Private methods

    private void ToggleCollapsed_OnClick(object sender, EventArgs args) =>
        IsCollapsed = !IsCollapsed;

    /// <summary>
    /// Builds and registers only the controller; callers that create a new set must add it to
    /// ConditionGroups themselves, as AddSet_Clicked() does.
    /// </summary>
    private void InsertSet(ConditionSet conditionSet) {
        if (groupControllers.Count >= MAX_CHILDREN_LIMIT)
            return;

        ConditionGroupViewController group = new ConditionGroupViewController(BindedObject, conditionSet, _operands, ElementId + ITEMS_ID);
        group.RemoveRequested += SetRemoveRequested;
        group.ValueChanged += ValueChanged;

        group.Initialize();
        group.Populate();

        // The first controller inserted becomes IF and every later one becomes OR.
        group.ConditionControllerType = groupControllers.Any() ? ConditionControllerType.OR : ConditionControllerType.IF;
        groupControllers.Add(group);

        OnAdd?.Invoke();
    }
    
    private void ValueChanged(ViewController viewController) =>
        OnValueChanged(null);

    private void AddSet_Clicked(object sender, EventArgs args) =>
        AddSet_Clicked();

    /// <summary>
    /// If the removed group was the last one, the placeholder returns; the refresh makes the new
    /// first group IF.
    /// </summary>
    private void SetRemoveRequested(ConditionGroupViewController group) {
        groupControllers.Remove(group);
        _conditionData.ConditionGroups.Remove(group.ConditionGroup);
        AddSet_Clicked(!groupControllers.Any());
        RefreshFirstGroupConditionControllerType();
        RefreshAddButtonCondition();
        OnRemove?.Invoke();
    }
    
    /// <summary>
    /// Handler for the placeholder's button; clicking it in the page adds a first group.
    /// </summary>
    private void RootSetOnChanged(string name, object value) =>
        AddSet_Clicked();

    /// <summary>
    /// true inserts the placeholder template at the end of the items element, wires its button to
    /// add a group and fills its tooltip and texts; false removes the placeholder and unhooks the
    /// handler.
    /// </summary>
    private void AddSet_Clicked(bool newArray) {
        if (newArray) {
            BindedObject.InsertTemplate(EMPTY_STATEMENT_TEMPLATE, EmptyStatementId, ElementId + ITEMS_ID, HtmlInsertPosition.BeforeEnd);
            BindedObject.AddEventHandler(EmptyStatementAddButtonId, JsApi.Const.Events.CLICK, RootSetOnChanged);
            BindedObject.UpdateHtml(EmptyStatementAddButtonId, HtmlAction.SetTooltip, loc._("You will able to add group after you add condition to group"));
            BindedObject.UpdateHtml(EmptyStatementAddButtonId, HtmlAction.SetInnerHtml, loc._("You will able to add group after you add condition to group"));
            BindedObject.UpdateHtml(EmptyStatementId + EMPTY_CONTENT_ID, HtmlAction.SetInnerHtml, loc._("No conditions...") + EMPTY_CONTENT_ID);
        } else {
            BindedObject.UpdateHtml(EmptyStatementId, HtmlAction.RemoveElement, string.Empty);
            BindedObject.RemoveEventHandler(EmptyStatementAddButtonId, JsApi.Const.Events.CLICK, RootSetOnChanged);
        }
    }
    /// <summary>
    /// Expands the list so the new group is visible, inserts its controller before appending the
    /// set to the data, raises a value change, then drops the placeholder and refreshes types and
    /// button state.
    /// </summary>
    private void AddSet_Clicked() {
        if (groupControllers.Count >= MAX_CHILDREN_LIMIT)
            return;
        IsCollapsed = false;
        ConditionSet newConditionSet = new ConditionSet();
        newConditionSet.ConditionItems.Add(new ConditionItem { Operand1 = _operands.First() });
        InsertSet(newConditionSet);
        _conditionData.ConditionGroups.Add(newConditionSet);
        OnValueChanged(null);
        AddSet_Clicked(false);
        RefreshFirstGroupConditionControllerType();
        RefreshAddButtonCondition();
    }

    private void RefreshFirstGroupConditionControllerType() {
        if (!groupControllers.Any())
            return;
        // Resets every group to OR and then marks only the first as IF, so the order stays correct
        // after any removal.
        groupControllers.ForEach(x => x.ConditionControllerType = ConditionControllerType.OR);
        groupControllers.First().ConditionControllerType = ConditionControllerType.IF;
    }
    
    private void RefreshAddButtonCondition() {
        _addButton.Enabled = groupControllers.Count < MAX_CHILDREN_LIMIT;
    }

    #endregion
}
