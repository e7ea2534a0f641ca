/*
 * Wraps the HTML controls of one dependency row: an active checkbox, drop-downs for connection,
 * account and quantity mode, a multiplier box and a remove button. Each control is found by the
 * row's element id plus a component suffix. The constructor creates, initializes and populates
 * every control before any binding context is attached. BindContext then ties control properties
 * to keys on the binding context, using converters to turn connections, accounts and the
 * quantity-mode enum into combo items. Dispose releases each child control before the base view.
 */
namespace LocalCopyTradingPanel.ViewControllers;

using global::LocalCopyTradingPanel.BusinessLayer;
using global::LocalCopyTradingPanel.Convertors;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.DataBinding.Converters;
using TradingPlatform.BusinessLayer.DataBinding.Mvvm;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using DataBinding = TradingPlatform.BusinessLayer.DataBinding;

public class LocalCopyTradingDependencyView : BindableView
{
    private readonly CheckBoxViewController _checkBoxIsActive;
    private readonly DropDownViewController _dropDownConnections;
    private readonly DropDownViewController _dropDownAccounts;
    private readonly DropDownViewController _dropDownQuantityMode;
    private readonly NumericViewController _numericMultiplier;
    private readonly ButtonViewController _buttonRemove;

    public LocalCopyTradingDependencyView(IHtmlBindable browser, string elementId)
    {
        _checkBoxIsActive = new CheckBoxViewController(browser, elementId + Components.CheckBoxIsActive);
        _checkBoxIsActive.Initialize();
        _checkBoxIsActive.Populate();

        _dropDownConnections = new DropDownViewController(browser, elementId + Components.DropdownConnections);
        _dropDownConnections.Initialize();
        _dropDownConnections.Populate();

        _dropDownAccounts = new DropDownViewController(browser, elementId + Components.DropdownAccounts);
        _dropDownAccounts.Initialize();
        _dropDownAccounts.Populate();

        // The quantity-mode list is fixed at two entries, and its labels are localized from the
        // enum descriptions. Each item carries the enum value itself, which the
        // selected-quantity-mode binding below works against.
        _dropDownQuantityMode = new DropDownViewController(browser, elementId + Components.DropdownQuantityMode)
        {
            Items = new List<ComboItem>
            {
                new(loc._(LocalCopyTradingQuantityMode.Percentage.GetDescription(), null, Constants.LocalizationContext), LocalCopyTradingQuantityMode.Percentage),
                new(loc._(LocalCopyTradingQuantityMode.Multiplier.GetDescription(), null, Constants.LocalizationContext), LocalCopyTradingQuantityMode.Multiplier),
            }
        };
        _dropDownQuantityMode.Initialize();
        _dropDownQuantityMode.Populate();

        // The control limits input to 0.01–100 in steps of 0.01 with two decimals, so zero cannot
        // be entered here; the bound multiplier is a double and is converted when bound.
        _numericMultiplier = new NumericViewController(browser, elementId + Components.NumericMultiplier)
        {
            Minimum = 0.01M,
            Maximum = 100,
            Increment = 0.01M,
            DecimalPlaces = 2
        };
        _numericMultiplier.Initialize();
        _numericMultiplier.Populate();

        _buttonRemove = new ButtonViewController(browser, elementId + Components.ButtonRemove);
        _buttonRemove.Initialize();
        _buttonRemove.Populate();
    }

    protected override void BindContext()
    {
        base.BindContext();

        Bind(_checkBoxIsActive, Properties.Checked, Keys.IsActive)
            .ApplyValue();
        Bind(_dropDownConnections, Properties.Data, Keys.Connections)
            .WithConvertor(new ConnectionInfosToComboItemsConverter())
            .ApplyValue();
        // For both drop-downs, Data is bound before SelectedItem, so the item list is applied
        // ahead of the selection.
        Bind(_dropDownConnections, Properties.SelectedItem, Keys.SelectedConnection)
            .WithConvertor(new ConnectionInfoToComboItemConverter())
            .ApplyValue();
        Bind(_dropDownAccounts, Properties.Data, Keys.Accounts)
            .WithConvertor(new AccountsToComboItemsConverter())
            .ApplyValue();
        Bind(_dropDownAccounts, Properties.SelectedItem, Keys.SelectedAccount)
            .WithConvertor(new AccountToComboItemConverter())
            .ApplyValue();
        Bind(_dropDownQuantityMode, Properties.SelectedItem, Keys.SelectedQuantityMode)
            .WithConvertor(new EnumToComboItemConverter())
            .ApplyValue();
        // Visible is bound to Multiplier mode, so the numeric control shows only for Multiplier
        // and hides for Percentage.
        Bind(_numericMultiplier, Properties.Visible, Keys.SelectedQuantityMode)
            .WithConvertor(
                new DataBinding.Converters.ValueConverter<LocalCopyTradingQuantityMode>(e =>
                {
                    return e is LocalCopyTradingQuantityMode.Multiplier;
                }))
            .ApplyValue();
        // DoubleDecimalConverter bridges the double multiplier on the context and the numeric
        // control's decimal value.
        Bind(_numericMultiplier, Properties.Value, Keys.SelectedMultiplier)
            .WithConvertor(new DataBinding.Converters.DoubleDecimalConverter())
            .ApplyValue();
        // Pressing the button goes through whatever command the context exposes under the
        // delete-command key.
        Bind(_buttonRemove, Properties.Click, Keys.DeleteCommand)
            .ApplyValue();

        // Unlike the other controls, the remove button also gets this view's binding context
        // assigned directly, after all bindings are set up.
        _buttonRemove.BindingContext = BindingContext;
    }

    /// <summary>
    /// Child controls are disposed first, and the base view is disposed last.
    /// </summary>
    public override void Dispose()
    {
        _checkBoxIsActive.Dispose();
        _dropDownConnections.Dispose();
        _dropDownAccounts.Dispose();
        _dropDownQuantityMode.Dispose();
        _numericMultiplier.Dispose();
        _buttonRemove.Dispose();

        base.Dispose();
    }
}
