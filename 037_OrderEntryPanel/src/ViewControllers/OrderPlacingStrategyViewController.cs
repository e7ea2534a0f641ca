/*
 * Lets the user pick an order-placing strategy from a drop-down and edit its settings. The list
 * holds a "None" entry plus every known strategy and is rebuilt whenever a strategy script is
 * added, updated or deleted. A change of selection is resolved back to an OrderPlacingStrategyInfo
 * by key and gets a fresh settings wrapper. The settings button opens a plugin with that wrapper,
 * and the strategies link opens another plugin. Event subscriptions made in OnInitialize are
 * released in Dispose.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.Modules;
using TradingPlatform.BusinessLayer.Modules.PlaceOrderStrategies;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

// ReSharper disable once CheckNamespace
namespace OrderEntryPanel.ViewControllers;

internal sealed partial class OrderPlacingStrategyViewController : ViewController
{
    private const string NoneKey = "None";
    private OrderPlacingStrategyInfo orderPlacingStrategyInfo;
    private PlaceOrderSettingsStrategyWrapper strategySettingsWrapper;
    private readonly DropDownViewController strategyDropDown;
    private readonly ButtonViewController settingsButton;
    private readonly LinkViewController strategiesLink;

    [Bindable("orderPlacingStrategy")]
    private OrderPlacingStrategyInfo OrderPlacingStrategyInfo
    {
        get => orderPlacingStrategyInfo;
        // The drop-down is synced only when the value actually changes. A null strategy maps to
        // the "None" key.
        set
        {
            if (!this.SetValue(ref orderPlacingStrategyInfo, value))
            {
                return;
            }
            this.strategyDropDown.SetValue(value?.Key.ToString() ?? NoneKey);
        }
    }

    [Bindable("orderPlacingStrategySettingsWrapper")]
    private PlaceOrderSettingsStrategyWrapper StrategySettingsWrapper { get => strategySettingsWrapper; set => this.SetValue(ref strategySettingsWrapper, value); }

    public OrderPlacingStrategyViewController(IHtmlBindable bindedObject)
        : base(bindedObject, Z.삾(61))
    {
        // The drop-down shares this controller's own element id, while the button and link get
        // their own ids.
        this.strategyDropDown = new(this.BindedObject, this.ElementId);
        this.settingsButton = new(this.BindedObject, Z.叾(60));
        this.strategiesLink = new(this.BindedObject, Z.啴());
    }

    public void UpdateStrategiesLinkVisibility()
    {
        // The link is visible when at least one created strategy is in the Started state.
        this.strategiesLink.Visible = Core.Instance.OrderPlacingStrategies.Created.Any(IsStrategyStarted);
    }

    protected override void OnInitialize()
    {
        base.OnInitialize();
        // All three script events lead to a full Populate, so the list follows strategy scripts
        // while the panel is alive.
        Core.Instance.OrderPlacingStrategies.ScriptAdded += this.OnScriptAdded;
        Core.Instance.OrderPlacingStrategies.ScriptUpdated += this.OnScriptUpdated;
        Core.Instance.OrderPlacingStrategies.ScriptDeleted += this.OnScriptDeleted;

        this.strategyDropDown.Initialize();
        this.strategyDropDown.ValueChanged += this.OnStrategyDropDownValueChanged;

        this.settingsButton.Initialize();
        this.settingsButton.Click += this.OnSettingsButtonClick;

        this.strategiesLink.Initialize();
        this.strategiesLink.Click += this.OnStrategiesLinkClick;
        // The settings button is enabled only while a strategy is selected.
        this.UpdateSettingsButtonEnability();
    }

    protected override void OnPopulate()
    {
        base.OnPopulate();

        // A strategy with a non-empty ObsoleteText is listed with a suffix. For example, "Grid"
        // becomes "Grid (DEPRECATED)". Item values are key strings.
        var strategySource = Core.Instance.OrderPlacingStrategies.All
            .Select(t => new ComboItem(string.IsNullOrEmpty(t.ObsoleteText) ? t.Name : $"{t.Name} (DEPRECATED)", (IComparable)t.Key.ToString()))
            .ToList();
        // The "None" item sits first and carries a null value. That null value makes
        // IsSelectedItem never match it and lets ApplySelectedStrategy resolve it to no strategy.
        strategySource.Insert(0, new ComboItem(NoneKey, null));
        this.strategyDropDown.Populate();
        this.strategyDropDown.Items = strategySource;
        // Looks for the item whose value equals the drop-down's current selection. When the
        // previous choice was "None" or is no longer listed, this finds nothing and the else
        // branch selects the first item, which is "None".
        var currentItem = strategySource.FirstOrDefault(this.IsSelectedItem);
        if (currentItem is not null)
        {
            this.strategyDropDown.SelectedItem = currentItem;
            this.UpdateSettingsButtonEnability();
            this.ApplySelectedStrategy();
        }
        else
        {
            // last value could be not presented in source if Deprecated (removed from the dlls)
            this.strategyDropDown.SelectedItem = strategySource.First();
            this.ApplySelectedStrategy();
            this.UpdateSettingsButtonEnability();
        }
        this.strategiesLink.Populate();
    }

    public override void Dispose()
    {
        // Core.Instance is static and keeps references to these handlers, so they are removed here
        // to release the controller.
        Core.Instance.OrderPlacingStrategies.ScriptAdded -= this.OnScriptAdded;
        Core.Instance.OrderPlacingStrategies.ScriptUpdated -= this.OnScriptUpdated;
        Core.Instance.OrderPlacingStrategies.ScriptDeleted -= this.OnScriptDeleted;
        this.strategyDropDown.ValueChanged -= this.OnStrategyDropDownValueChanged;
        this.settingsButton.Click -= this.OnSettingsButtonClick;
        this.strategiesLink.Click -= this.OnStrategiesLinkClick;
        base.Dispose();
    }

    protected override void UpdateEnability()
    {
        // The settings button follows its own rule through UpdateSettingsButtonEnability instead
        // of copying Enabled directly.
        this.strategyDropDown.Enabled = this.Enabled;
        this.UpdateSettingsButtonEnability();
        this.strategiesLink.Enabled = this.Enabled;
    }

    private void OnScriptAdded(ScriptInfo sender, ScriptInfoEventArgs arguments)
        => this.Populate();

    private void OnScriptUpdated(ScriptInfo sender, ScriptInfoEventArgs arguments)
        => this.Populate();

    private void OnScriptDeleted(ScriptInfo sender, ScriptInfoEventArgs arguments)
        => this.Populate();

    private void OnStrategyDropDownValueChanged(ViewController parameter)
    {
        this.ApplySelectedStrategy();
        this.UpdateSettingsButtonEnability();
    }

    private void OnSettingsButtonClick(object sender, EventArgs e)
    {
        if (this.OrderPlacingStrategyInfo is null)
        {
            return;
        }

        // The settings plugin receives the current wrapper and a title such as "Grid Account
        // Settings". Edits made there land in the wrapper's copied settings.
        Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
        {
            Name = OrderPlacingStrategyViewController.쒿(2831580157U, 1),
            Marker = this.ElementId,
            Parameters = new PluginParameters(OrderPlacingStrategyViewController.쒿(2322548309U, 1), (object)this.StrategySettingsWrapper).Add(OrderPlacingStrategyViewController.쒿(2965718237U, 2), $"{this.OrderPlacingStrategyInfo.Name} Account Settings"),
        });
    }

    private void OnStrategiesLinkClick(object sender, EventArgs e)
    {
        Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
        {
            Name = OrderPlacingStrategyViewController.쒿(2596612361U, 1),
        });
    }

    private void ApplySelectedStrategy()
    {
        // Matches strategy keys as strings against the selected item's value. The "None" item's
        // null value matches nothing, so both properties become null.
        var selectedInfo = Core.Instance.OrderPlacingStrategies.All.FirstOrDefault(input => input.Key.ToString() == this.strategyDropDown.SelectedItem.Value as string);
        this.OrderPlacingStrategyInfo = selectedInfo;
        // A new wrapper is built on every selection, so edits held by the previous wrapper are
        // dropped.
        this.StrategySettingsWrapper = selectedInfo == null
            ? null
            : new(selectedInfo);
    }

    private void UpdateSettingsButtonEnability()
    {
        // Requires both that the controller is enabled and that a strategy is selected.
        this.settingsButton.Enabled = this.Enabled && this.OrderPlacingStrategyInfo is not null;
    }

    private static bool IsStrategyStarted(OrderPlacingStrategy input)
        => input.State == OrderPlacingStrategyState.Started;

    /// <summary>
    /// Every item value here is compared by CompareTo on it, so an item whose value is null never
    /// matches.
    /// </summary>
    private bool IsSelectedItem(ComboItem input)
        => input.Value?.CompareTo(this.strategyDropDown.SelectedItem?.Value) == 0;
}
