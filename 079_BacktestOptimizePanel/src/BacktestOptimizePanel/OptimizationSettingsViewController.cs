/*
 * Groups a settings editor for a customizable object and a list of optimization parameters under
 * one collapsible section. Both children are built in the constructor on the same target. Each
 * lifecycle step here (initialize, populate, enabled state and dispose) is forwarded to both
 * children.
 */
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;

namespace BacktestOptimizePanel;

/// <summary>
/// Represents a collapsable view controller that combines the settings of a customizable object
/// with the collection of optimization parameters.
/// </summary>
internal sealed class OptimizationSettingsViewController : CollapsableViewController
{
    #region Вспомогательные поля

    private readonly CustomizableSettingsViewController _settingsViewController;

    private readonly OptimizerParametersViewController _parametersViewController;

    #endregion


    #region Конструкторы

    public OptimizationSettingsViewController(IHtmlBindable target, ICustomizable customizable, OptimizationContext context, OptimizationTargets optimizer)
        : base(target, Strings.OptimizationSettingsElementId)
    {
        // The settings editor gets the customizable object and the optimization context, while the
        // parameter list gets the OptimizationTargets it edits.
        _settingsViewController = new CustomizableSettingsViewController(target, Strings.CustomizableSettingsElementId, customizable, context);
        _parametersViewController = new OptimizerParametersViewController(target, Strings.OptimizationParametersElementId, optimizer);
    }

    #endregion


    #region Inheritance

    protected override void OnInitialize()
    {
        // The base step runs first so the collapsible section is set up before its children.
        base.OnInitialize();

        _settingsViewController.Initialize();
        _parametersViewController.Initialize();
    }

    protected override void OnPopulate()
    {
        base.OnPopulate();

        _settingsViewController.Populate();
        _parametersViewController.Populate();
    }

    /// <summary>
    /// The children are disposed before the base dispose, so they release their bindings while this
    /// controller is still intact.
    /// </summary>
    public override void Dispose()
    {
        _settingsViewController.Dispose();
        _parametersViewController.Dispose();

        base.Dispose();
    }

    protected override void UpdateEnability()
    {
        base.UpdateEnability();

        // Passes the section's enabled state down so disabling the section also disables both
        // editors.
        _settingsViewController.Enabled = Enabled;
        _parametersViewController.Enabled = Enabled;
    }

    #endregion
}
