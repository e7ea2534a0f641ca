/*
 * Edits one AopParameter as a single row. The drop-down picks its target key from the shared
 * OptimizationTargets, the numeric box sets its weight, and the delete button raises
 * ParameterDeleted so the parent can remove it from the model. The row subscribes to
 * TargetsListChanged in its constructor and unsubscribes in Dispose.
 */
using System;
using System.Linq;
using BacktestOptimizePanel;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace BacktestOptimizePanel;

/// <summary>
/// Represents a view controller that manages optimization parameters in the model-view-controller (MVC) architecture.
/// This controller handles the presentation logic for optimization parameters, allowing users to interact with the UI
/// for setting and adjusting these parameters.
/// </summary>
internal sealed class OptimizerParameterViewController : TemplateViewController
{
    #region События

    /// <summary>
    /// Raised with this row's parameter; the parent list handles the removal and the rebuild.
    /// </summary>
    public event Action<AopParameter> ParameterDeleted;

    #endregion

    #region Вспомогательные поля

    private readonly DropDownViewController m_parameterComboBox;

    private readonly NumericViewController m_weightTextBox;

    private readonly ButtonViewController m_deleteButton;

    private readonly AopParameter _parameter;

    private readonly OptimizationTargets _optimizerItems;

    #endregion

    #region Конструкторы

    /// <summary>
    /// Child element ids are formed by appending fixed suffixes to this row's ElementId, so each
    /// row's controls are addressed separately.
    /// </summary>
    public OptimizerParameterViewController(IHtmlBindable target, AopParameter parameter, OptimizationTargets _optimizer)
           : base(target, Strings.OptimizerParameter, null)
    {
        _parameter = parameter;
        _optimizerItems = _optimizer;

        m_parameterComboBox = new DropDownViewController(target, $"{ElementId}{Strings.ParameterDropDownListElementIdSuffix}");

        m_weightTextBox = new NumericViewController(target, $"{ElementId}{Strings.WeightNumericElementIdSuffix}");

        m_deleteButton = new ButtonViewController(target, $"{ElementId}{Strings.DeleteParameterButtonElementIdSuffix}");

        // Subscribed at construction, before Initialize. Dispose removes it; otherwise the shared
        // targets object would keep calling a disposed row.
        _optimizerItems.TargetsListChanged += HandleParametersNeedRefreshed;
    }
    #endregion


    #region Inheritance

    protected override void OnInitialize()
    {
        base.OnInitialize();

        //Параметр
        m_parameterComboBox.Initialize();
        m_parameterComboBox.ValueChanged += OnParameterComboBoxValueChanged;

        //Вес
        m_weightTextBox.Initialize();
        // Whole-number weights only, from -1000 to 1000 in steps of 1.
        m_weightTextBox.Minimum = -1000;
        m_weightTextBox.Maximum = 1000;
        m_weightTextBox.Increment = 1;
        m_weightTextBox.DecimalPlaces = 0;
        m_weightTextBox.ValueChanged += OnWeightNumericValueChanged;

        //Кнопка удалить
        m_deleteButton.Initialize();
        m_deleteButton.Click += OnDeleteButtonClick;
    }

    protected override void OnPopulate()
    {
        base.OnPopulate();

        //Параметр
        m_parameterComboBox.Items = [.. _optimizerItems.AvailableTargets.Select(j => new ComboItem(j.Value.Text, j.Key))];
        // Selects the entry whose key equals the parameter's key and falls back to the first
        // entry. For example, if the key is no longer in AvailableTargets, the first target is
        // shown; with no targets the selection is null.
        m_parameterComboBox.SelectedItem = m_parameterComboBox.Items.FirstOrDefault(Pred2)
                                        ?? m_parameterComboBox.Items.FirstOrDefault();

        //Вес
        m_weightTextBox.Populate();
        // The weight is a double in the model and is cast to decimal for the numeric box; the
        // handler casts it back.
        m_weightTextBox.Value = (decimal)_parameter.Weight;

        //Кнопка удалить
        m_deleteButton.Populate();
    }

    public override void Dispose()
    {
        m_weightTextBox.ValueChanged -= OnWeightNumericValueChanged;
        m_deleteButton.Click -= OnDeleteButtonClick;
        _optimizerItems.TargetsListChanged -= HandleParametersNeedRefreshed;

        base.Dispose();
    }

    protected override void UpdateEnability()
    {
        base.UpdateEnability();

        m_parameterComboBox.Enabled = Enabled;
        m_weightTextBox.Enabled = Enabled;
        m_deleteButton.Enabled = Enabled;
    }
    #endregion

    #region Обработчики событий

    private void OnParameterComboBoxValueChanged(ViewController sender)
    {
        var targetKey = m_parameterComboBox.SelectedItem?.Value as string;
        // A null or empty selection leaves the parameter's existing key unchanged.
        if (string.IsNullOrEmpty(targetKey))
        {
            return;
        }
        _parameter.Key = targetKey;
    }

    private void OnWeightNumericValueChanged(ViewController sender) => _parameter.Weight = (double)m_weightTextBox.Value;

    private void OnDeleteButtonClick(object? sender, EventArgs e) => ParameterDeleted?.Invoke(_parameter);

    /// <summary>
    /// Called when the available targets change, so the drop-down items can be rebuilt by
    /// populating again.
    /// </summary>
    private void HandleParametersNeedRefreshed()
    {
        base.Populate();
    }

    /// <summary>
    /// Compares the item's value, which is a key from AvailableTargets, with the parameter's stored
    /// key.
    /// </summary>
    private bool Pred2(ComboItem item) => (string)item.Value == _parameter.Key;

    #endregion // Обработчики событий
}
