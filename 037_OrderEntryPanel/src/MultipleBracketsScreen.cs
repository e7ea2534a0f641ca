/*
 * A cached dialog that edits a stop-loss group and a take-profit group of bracket orders and hands
 * both results back through a callback. Initialize builds the two group controllers and the Save
 * and Close buttons on the window's browser and wires their events, so it must run before
 * Populate, which fills the groups from the parameters. Each group's validity change reruns
 * CheckGroupsState, which keeps Save enabled only while both groups are valid. Save passes both
 * results to the callback and closes the window; Close only closes it.
 */
namespace OrderEntryPanel;

using System;
using System.Drawing;

using OrderEntryPanel.ViewControllers.Brackets.Multiple;

using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

/// <summary>
/// Multiple brackets screen
/// </summary>
public class MultipleBracketsScreen : Plugin
{
    /// <summary>
    /// CSS class toggled on the body element by Populate.
    /// </summary>
    private const string NoInnerCheckboxes = "noInnerCheckboxes";

    private ButtonViewController saveButton = null!;
    private ButtonViewController closeButton = null!;

    private BracketsGroupViewController slGroup = null!;
    private BracketsGroupViewController tpGroup = null!;

    /// <summary>
    /// Callback supplied by the opener through the parameters; because the window is cached, it
    /// stays from an earlier Populate when new parameters carry none.
    /// </summary>
    private Action<BracketsContainer?, BracketsContainer?>? applyAction;

    /// <summary>
    /// Returns plugin info
    /// </summary>
    /// <returns><see cref="PluginInfo"/></returns>
    public static PluginInfo GetInfo() =>
        new()
        {
            Name = Values.MultipleBracketsScreen,
            FolderName = Values.OrderEntryFolder,
            Title = loc.key(Values.MultipleBracketsScreenTitle),
            TemplateName = Values.MultipleBracketsScreenTemplate,
            AllowSettings = false,
            WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
            {
                CachingBehavior = CachingBehavior.CacheWindow,
                WindowDefaultPositionType = NativeWindowDefaultPositionType.InTheMiddleOfCurrentWindow,
                HeaderVisible = true,
            },
        };

    /// <summary>
    /// Returns default plugin size
    /// </summary>
    /// <returns><see cref="Size"/></returns>
    public override Size DefaultSize => new(249, 423);

    /// <summary>
    /// Plugin initialization
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();

        this.slGroup = new BracketsGroupViewController(this.Window.Browser, CloseOrderType.StopLoss, Values.SlScripterName, Values.SlSavedOrdersScripterName);
        this.slGroup.Initialize();
        // Both groups report validity changes to the same handler, so a change in either one
        // re-evaluates the Save button.
        this.slGroup.IsValidChanged += this.CheckGroupsState;

        this.tpGroup = new BracketsGroupViewController(this.Window.Browser, CloseOrderType.TakeProfit, Values.TpScripterName, Values.TpSavedOrdersScripterName);
        this.tpGroup.Initialize();
        this.tpGroup.IsValidChanged += this.CheckGroupsState;

        this.saveButton = new ButtonViewController(this.Window.Browser, Values.SaveButton);
        this.saveButton.Initialize();
        this.saveButton.Click += this.SaveButtonClicked;

        this.closeButton = new ButtonViewController(this.Window.Browser, Values.CloseButton);
        this.closeButton.Initialize();
        this.closeButton.Click += this.CloseButtonClicked;
    }

    /// <summary>
    /// Plugin data refresh is required.
    /// </summary>
    /// <param name="args">Custom arguments</param>
    public override void Populate(PluginParameters? args = null)
    {
        base.Populate(args);
        const bool showInnerCb = false;

        // Adds the class to the body element when inner checkboxes are hidden and removes it when
        // shown; with the constant false it is added.
        this.Window?.Browser?.UpdateHtml(NoInnerCheckboxes, showInnerCb ? HtmlAction.RemoveClass : HtmlAction.AddClass, Values.BodyId);

        // With no parameters the callback, groups and buttons keep their previous state, and the
        // Save state is not recomputed.
        if (args is null)
            return;

        if (args.GetParam(Values.ApplyActionParameter) is Action<BracketsContainer?, BracketsContainer?> action)
        {
            this.applyAction = action;
        }

        // A missing symbol defaults to null and a missing last price to 0.
        var symbol = args.GetValue<Symbol?>(Values.SymbolParameter, null);
        var lastPrice = args.GetValue(Values.LastPriceParameter, 0d);

        // Without a container in the parameters, the group is populated with no arguments.
        if (args.GetParam(Values.SlContainerParameter) is BracketsContainer slContainer)
            this.slGroup.Populate(slContainer, symbol, lastPrice);
        else
            this.slGroup.Populate();

        if (args.GetParam(Values.TpContainerParameter) is BracketsContainer tpContainer)
            this.tpGroup.Populate(tpContainer, symbol, lastPrice);
        else
            this.tpGroup.Populate();

        this.saveButton.Populate();
        this.closeButton.Populate();

        // Recomputed once both groups are filled, so the Save button matches their validity after
        // population.
        this.CheckGroupsState();
    }

    private void SaveButtonClicked(object? sender, EventArgs args)
    {
        // With no callback nothing is applied, but the window still closes.
        this.applyAction?.Invoke(this.slGroup.Result, this.tpGroup.Result);
        this.Window.Close();
    }

    private void CloseButtonClicked(object? sender, EventArgs args) => this.Window.Close();

    /// <summary>
    /// The null-conditional checks make Save disabled while either group does not exist yet.
    /// </summary>
    private void CheckGroupsState() =>
        this.saveButton.Enabled = this.slGroup?.IsValid is true && this.tpGroup?.IsValid is true;
}
