/*
 * Adds an optimization-algorithm drop-down and a degree-of-parallelism box to the base
 * optimization plugin view, both bound to one Optimizer. Choosing an algorithm stores it in the
 * optimizer and makes it the Customizable shown by the base class. It then repopulates only the
 * base part of the view.
 */
using System.Linq;
using BacktestOptimizePanel;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace BacktestOptimizePanel;

/// <summary>
/// Represents a specialized view controller that manages the HTML panel settings related to optimization processes.
/// </summary>
internal sealed class OptimizerPluginViewController : OptimizationBasePluginViewController
{
    #region Вспомогательные поля

    private readonly Optimizer _optimizer;

    private readonly DropDownViewController m_optimizerAlgorithmsDropDownViewController;

    private readonly NumericViewController m_degreeOfParallelismNumericViewController;

    #endregion


    #region Конструкторы

    public OptimizerPluginViewController(IHtmlBindable target, string modeElementId, Optimizer optimizer)
        : base(target, modeElementId, null)
    {
        _optimizer = optimizer;

        m_optimizerAlgorithmsDropDownViewController = new(BindedObject, Strings.AopAlgorithmDropDownListElementId);
        m_degreeOfParallelismNumericViewController = new(BindedObject, Strings.DegreeOfParallelismNumericElementId);
    }
    #endregion

    #region Inheritance

    protected override void OnInitialize()
    {
        base.OnInitialize();

        m_optimizerAlgorithmsDropDownViewController.Initialize();
        m_optimizerAlgorithmsDropDownViewController.ValueChanged += OnOptimizerAlgorithmComboBoxChanged;

        m_degreeOfParallelismNumericViewController.Initialize();
        // Parallelism is limited to 1 through 100 in steps of 1.
        m_degreeOfParallelismNumericViewController.Minimum = 1;
        m_degreeOfParallelismNumericViewController.Maximum = 100;
        m_degreeOfParallelismNumericViewController.Increment = 1;
        m_degreeOfParallelismNumericViewController.ValueChanged += OnDegreeOfParallelismNumericChanged;
    }

    protected override void OnPopulate()
    {
        base.OnPopulate();

        // Items come from the static list of all algorithms; each item's value is the metadata
        // object itself, and its Name is used for display and matching.
        m_optimizerAlgorithmsDropDownViewController.Items = [.. Optimizer.AllAvailableAlgorithms.Select(i => new ComboItem(i.Name, i))];
        // Matches the optimizer's current algorithm by name, with the first algorithm as fallback.
        // With an empty list the selection is null.
        m_optimizerAlgorithmsDropDownViewController.SelectedItem = m_optimizerAlgorithmsDropDownViewController.Items.FirstOrDefault(Pred)
                                                             ?? m_optimizerAlgorithmsDropDownViewController.Items.FirstOrDefault();

        m_degreeOfParallelismNumericViewController.Populate();
        // Shows 0 when no optimizer is set.
        m_degreeOfParallelismNumericViewController.Value = _optimizer?.DegreeOfParallelism ?? 0;
    }

    protected override void UpdateEnability()
    {
        base.UpdateEnability();

        m_optimizerAlgorithmsDropDownViewController.Enabled = Enabled;
        m_degreeOfParallelismNumericViewController.Enabled = Enabled;
    }
    #endregion

    #region Обработчики событий

    private void OnOptimizerAlgorithmComboBoxChanged(ViewController sender)
    {
        // The as cast gives null when nothing is selected.
        _optimizer.CurrentOptimizationAlgorithm = m_optimizerAlgorithmsDropDownViewController.SelectedItem?.Value as OptimizationAlgorithmMetadata;
        Customizable = _optimizer.CurrentOptimizationAlgorithm;
        // Calls the base OnPopulate directly, not this override, so the settings refresh for the
        // new algorithm without rebuilding this drop-down and resetting its selection.
        base.OnPopulate();
    }

    /// <summary>
    /// The decimal value is cast to int for the optimizer.
    /// </summary>
    private void OnDegreeOfParallelismNumericChanged(ViewController sender) => _optimizer.DegreeOfParallelism = (int)m_degreeOfParallelismNumericViewController.Value;

    /// <summary>
    /// Matches by algorithm name rather than by reference, because the selected item holds a
    /// metadata object taken from the algorithm list.
    /// </summary>
    private bool Pred(ComboItem item) => ((OptimizationAlgorithmMetadata)item.Value).Name == _optimizer?.CurrentOptimizationAlgorithm.Name;

    #endregion // Обработчики событий
}
