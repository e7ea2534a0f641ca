/*
 * Setting editor for a condition-valued SettingItem that hosts a ConditionSetViewController. The
 * constructor takes the ConditionData from the setting's Value and the operands from
 * SettingItemCondition, using an empty list for any other SettingItem type. Initialize, localize,
 * populate and dispose are forwarded to the child, its value changes are reported as this
 * controller's own, and the child's collapse button is hidden.
 */
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Settings.Condition;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers.Condition; 

public sealed class SettingItemConditionViewController : SettingItemViewController
{
    #region Public consts
    #endregion

    #region Protected fields
    #endregion

    #region Private fields
    #endregion

    #region Public fields

    private readonly ConditionSetViewController _conditionSet;

    #endregion

    #region Construction and Destruction

    public SettingItemConditionViewController(IHtmlBindable bindedObject, SettingItem settingItem,
        string parentId = null) :
        base(bindedObject, settingItem, "conditions_root_2", parentId) {
        // `as` gives null when Value is not ConditionData, and that null is passed on unchecked.
        var conditionData = settingItem.Value as ConditionData;
        var operands = (settingItem as SettingItemCondition)?.AvailableOperands ?? new List<ConditionOperandBase>();
        _conditionSet = new ConditionSetViewController(BindedObject, conditionData, operands, settingItem.Text,
            "conditions_list_2", "conditions_root_2");
    }

    #endregion

    protected override void OnInitialize() {
        base.OnInitialize();
        _conditionSet.Initialize();
        _conditionSet.ValueChanged += SetOnValueChanged;
        _conditionSet.OnAdd += ConditionSet_OnAdd;
        _conditionSet.OnRemove += _conditionSetOnOnRemove;
        // Hidden after the child is initialized, so this list cannot be collapsed from its title.
        _conditionSet.collapseButton.Visible = false;
    }

    public override void Localize() {
        base.Localize();
        _conditionSet.Localize();
    }

    protected override void OnPopulate() {
        base.OnPopulate();
        _conditionSet.Populate();
    }

    /// <summary>
    /// Handlers are detached before the child is disposed, and the child is disposed before the
    /// base.
    /// </summary>
    public override void Dispose() {
        _conditionSet.OnAdd -= ConditionSet_OnAdd;
        _conditionSet.OnRemove -= _conditionSetOnOnRemove;
        _conditionSet.ValueChanged -= SetOnValueChanged;
        _conditionSet.Dispose();
        base.Dispose();
    }

    /// <summary>
    /// Empty handlers: adding or removing a group causes no extra action at this level.
    /// </summary>
    private void _conditionSetOnOnRemove() {
    }

    private void ConditionSet_OnAdd() {
    }

    /// <summary>
    /// Relays the child's change with null in place of the child controller.
    /// </summary>
    private void SetOnValueChanged(ViewController viewController) =>
        OnValueChanged(null);
}
