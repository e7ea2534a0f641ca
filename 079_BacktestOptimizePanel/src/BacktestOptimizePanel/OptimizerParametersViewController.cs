/*
 * Keeps a list of parameter rows in step with _optimizer.OptimizationDirections. Populate empties
 * the container, disposes the old rows and creates one row per direction. The add button appends a
 * new AopParameter to the model plus one row. A row's delete removes that parameter from the model
 * and then rebuilds every row.
 */
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace BacktestOptimizePanel;

/// <summary>
/// Represents a view controller that manages a collection of optimization parameters in the model-view-controller (MVC) architecture.
/// </summary>
internal sealed class OptimizerParametersViewController : ViewController
{
    #region Вспомогательные поля

    private readonly OptimizationTargets _optimizer;

    /// <summary>
    /// collection of ViewControllers with optimizer parameters.
    /// </summary>
    private readonly List<OptimizerParameterViewController> _ParameterViewControllers;

    private readonly ButtonViewController m_addParameterButton;
    #endregion


    #region Конструкторы

    public OptimizerParametersViewController(IHtmlBindable target, string elementId, OptimizationTargets optimizer)
        : base(target, elementId)
    {
        _optimizer = optimizer;

        _ParameterViewControllers = [];

        m_addParameterButton = new ButtonViewController(target, Strings.AddParameterButtonElementId);
    }

    #endregion


    #region Inheritance

    protected override void OnInitialize()
    {
        base.OnInitialize();

        m_addParameterButton.Initialize();
        m_addParameterButton.Click += OnAddParameterButtonClick;
    }

    protected override void OnPopulate()
    {
        base.OnPopulate();

        m_addParameterButton.Populate();

        // Clears the container markup so that rows rebuilt below do not sit next to the old ones.
        BindedObject.UpdateHtml(ElementId, HtmlAction.Empty, string.Empty);

        DeleteAllParameterIViewControllers();

        foreach (var item in _optimizer.OptimizationDirections)
        {
            // One row for each direction, in the model's order.
            OnAddParameterViewController(item);
        }
    }

    public override void Dispose()
    {
        DeleteAllParameterIViewControllers();
        base.Dispose();
    }

    protected override void UpdateEnability()
    {
        base.UpdateEnability();

        // Each row and the add button follow this controller's enabled state.
        foreach (var item in _ParameterViewControllers)
        {
            item.Enabled = Enabled;
        }
        m_addParameterButton.Enabled = Enabled;
    }
    #endregion

    #region Обработчики событий

    private void OnAddParameterButtonClick(object? sender, EventArgs e)
    {
        AopParameter parameter = new();

        // The model is updated first, so a later rebuild from OptimizationDirections still
        // contains the new parameter.
        _optimizer.OptimizationDirections.Add(parameter);

        OnAddParameterViewController(parameter);
    }

    private void OnAddParameterViewController(AopParameter parameter)
    {
        OptimizerParameterViewController оptimizationParameterViewController = new(BindedObject, parameter, _optimizer);

        // Tracked before Initialize so that enabled state and disposal reach the row.
        _ParameterViewControllers.Add(оptimizationParameterViewController);

        оptimizationParameterViewController.Initialize();
        оptimizationParameterViewController.ParameterDeleted += OnParameterDeleted;
        оptimizationParameterViewController.Populate();
    }

    /// <summary>
    /// For example, with three directions, deleting the middle one leaves two in the model.
    /// Populate then disposes all three rows and creates two new ones.
    /// </summary>
    private void OnParameterDeleted(AopParameter parameter)
    {
        _optimizer.OptimizationDirections.Remove(parameter);

        Populate();
    }

    #endregion // Обработчики событий


    #region Вспомогательные методы

    private void DeleteAllParameterIViewControllers()
    {
        foreach (var item in _ParameterViewControllers)
        {
            // Unsubscribes before disposing, so a disposed row can no longer trigger a rebuild.
            item.ParameterDeleted -= OnParameterDeleted;
            item.Dispose();
        }

        _ParameterViewControllers.Clear();
    }
    #endregion // Private method
}
