namespace OrderEntryPanel;

using System.Collections.Generic;
using System.Linq;

using OrderEntryPanel.ViewModels;

using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins.OrderEntry;

/// <summary>
/// A saved order entry: the panel's model (symbol, account, order type and its settings, brackets mode) under a name,
/// with the quick buttons and the quantity-defining setting it was saved with. Kept in the panel settings.
/// </summary>
internal sealed class OrderEntryTemplate : ICustomizable
{
    public OrderEntryTemplate()
    {
        this.OrderEntryModel = new OrderEntryModel { OrderParameters = new PlaceOrderRequestParameters() };
    }

    public OrderEntryTemplate(OrderEntryTemplate other)
    {
        this.Settings = other.Settings;
    }

    public OrderEntryTemplate(OrderEntryViewModel viewModel, string name = null)
    {
        this.Name = name;
        this.OrderEntryModel = viewModel.GetModel();
        this.QuantityDefiningSettingName = viewModel.QuantityDefiningSettingName;
    }

    public string Name { get; set; }

    public OrderEntryModel OrderEntryModel { get; set; }

    public string QuantityQuickButtons { get; set; }

    public string QuickButtonsMode { get; set; }

    public string QuantityDefiningSettingName { get; set; }

    /// <summary>
    /// The template as settings; setting them gives a new model (its own copies of the order's settings).
    /// </summary>
    public IList<SettingItem> Settings
    {
        get
        {
            OrderRequestParameters parameters = this.OrderEntryModel.OrderParameters;
            return new List<SettingItem>
            {
                new SettingItemString(nameof(this.Name), this.Name),
                new SettingItemString(nameof(this.QuantityQuickButtons), this.QuantityQuickButtons),
                new SettingItemString(nameof(this.QuickButtonsMode), this.QuickButtonsMode),
                new SettingItemString(nameof(this.QuantityDefiningSettingName), this.QuantityDefiningSettingName),
                new SettingItemSymbol(nameof(parameters.Symbol), parameters.Symbol),
                new SettingItemAccount(nameof(parameters.Account), parameters.Account),
                new SettingItemString(nameof(parameters.OrderTypeId), parameters.OrderTypeId),
                new SettingItemGroup(nameof(parameters.AdditionalParameters), parameters.AdditionalParameters.DeepCopy().ToList()),
                new SettingItemInteger(nameof(BracketsMode), (int)(this.OrderEntryModel.BracketsParameters?.BracketsMode ?? BracketsMode.Single)),
            };
        }

        set
        {
            this.Name = value.GetValueOrDefault<string>(null, nameof(this.Name));
            this.QuantityQuickButtons = value.GetValueOrDefault<string>(null, nameof(this.QuantityQuickButtons));
            this.QuickButtonsMode = value.GetValueOrDefault<string>(null, nameof(this.QuickButtonsMode));
            this.QuantityDefiningSettingName = value.GetValueOrDefault<string>(null, nameof(this.QuantityDefiningSettingName));
            var parameters = new PlaceOrderRequestParameters
            {
                Symbol = value.GetValueOrDefault<Symbol>(null, nameof(OrderRequestParameters.Symbol)),
                Account = value.GetValueOrDefault<Account>(null, nameof(OrderRequestParameters.Account)),
                OrderTypeId = value.GetValueOrDefault<string>(null, nameof(OrderRequestParameters.OrderTypeId)),
                AdditionalParameters = (value.GetValueOrDefault<IList<SettingItem>>(null, nameof(OrderRequestParameters.AdditionalParameters)) ?? new List<SettingItem>()).DeepCopy().ToList(),
            };
            this.OrderEntryModel = new OrderEntryModel
            {
                OrderParameters = parameters,
                BracketsParameters = new OrderEntryBracketsParameters { BracketsMode = (BracketsMode)value.GetValueOrDefault(0, nameof(BracketsMode)) },
            };
        }
    }
}
