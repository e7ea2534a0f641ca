/*
 * Turns an order entry view model's state into a named snapshot that can be saved and restored
 * through the Settings property. The view-model constructor takes the model from GetModel, clears
 * its symbol and account, and copies the quantity-defining setting name. For embedded view models
 * it also copies the quick-button setup. Settings writes these values as setting items and reads
 * them back. The copy constructor clones another instance by passing it through that same
 * property.
 */
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins.OrderEntry;
using OrderEntryPanel.ViewModels;

namespace OrderEntryPanel.Model.Settings.Common
{
    internal sealed class EmbeddedOrderEntrySettings : ICustomizable
    {
        public string Name { get; set; }
        public OrderEntryModel OrderEntryModel { get; set; }
        public string QuantityDefiningSettingName { get; set; }
        public string QuantityQuickButtons { get; set; }
        public string QuickButtonsMode { get; set; }

        public IList<SettingItem> Settings
        {
            get
            {
                // The getter dereferences OrderEntryModel, so a model must be assigned before
                // Settings is read.
                var settings = new List<SettingItem>
                {
                    new SettingItemString("name", Name),
                    new SettingItemGroup("orderEntryModel", OrderEntryModel.Settings),
                    new SettingItemString("quantityDefiningSettingName", QuantityDefiningSettingName),
                    new SettingItemString("quickButtonsMode", QuickButtonsMode)
                };
                if (QuantityQuickButtons is not null)
                    settings.Add(new SettingItemString("quantityQuickButtons", QuantityQuickButtons));
                return settings;
            }
            set
            {
                // Name and QuickButtonsMode fall back to their current values when their keys are
                // missing, while QuantityDefiningSettingName falls back to null.
                Name = value.GetValueOrDefault(Name, "name");
                // OrderEntryModel is replaced only when the group is present; otherwise the
                // existing model, possibly null, is kept.
                if (value.TryGetValue("orderEntryModel", out IList<SettingItem> orderEntryModelSettings))
                    OrderEntryModel = new OrderEntryModel { Settings = orderEntryModelSettings };
                QuantityDefiningSettingName = value.GetValueOrDefault<string>(null, "quantityDefiningSettingName");
                QuickButtonsMode = value.GetValueOrDefault(QuickButtonsMode, "quickButtonsMode");
                if (value.TryGetValue("quantityQuickButtons", out string quantityQuickButtons))
                    QuantityQuickButtons = quantityQuickButtons;
            }
        }

        public EmbeddedOrderEntrySettings()
        {
        }

        public EmbeddedOrderEntrySettings(OrderEntryViewModel viewModel, string name = null)
            : this()
        {
            Name = name;
            OrderEntryModel = viewModel.GetModel();
            OrderEntryModel.OrderParameters.Symbol = null;
            OrderEntryModel.OrderParameters.Account = null;
            QuantityDefiningSettingName = viewModel.QuantityDefiningSettingName;
            
            // Only embedded view models supply quick buttons; for other view models both stay
            // null.
            if (viewModel is EmbeddedOrderEntryViewModel embeddedOrderEntryViewModel)
            {
                QuantityQuickButtons = embeddedOrderEntryViewModel.QuickButtons;
                QuickButtonsMode = embeddedOrderEntryViewModel.QuickButtonsMode;
            }
        }

        public EmbeddedOrderEntrySettings(EmbeddedOrderEntrySettings embeddedOrderEntrySettings)
            : this()
        {
            // Copying through Settings gives the new instance its own OrderEntryModel, built from
            // the source's group items.
            Settings = embeddedOrderEntrySettings.Settings;
        }
    }
}
