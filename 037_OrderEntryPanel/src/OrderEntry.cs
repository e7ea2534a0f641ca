/*
 * Generic base for order entry plugins that pairs a view model and a view, both created in
 * Initialize, with the view bound to the model. Populate sets IsPopulatingNow while it runs, so
 * model property changes during population are not passed to OnOrderEntryModelPropertyChanged.
 * Subclasses supply the data through GetOrderEntryData and may extend PopulateOrderEntry. Timer
 * ticks reach the model and view only once the plugin has reached the populate stage, and a
 * settings change refreshes the lots display flag.
 */
namespace OrderEntryPanel;

using OrderEntryPanel.ViewModels;

using OrderEntryPanel.Views;

using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.OrderEntry;

using System;
using System.ComponentModel;
using static OrderEntryPanel.Values;

/// <summary>
/// Base order entry panel
/// </summary>
/// <typeparam name="TViewModel">View model type</typeparam>
/// <typeparam name="TView">View type</typeparam>
public abstract class OrderEntry<TViewModel, TView> : Plugin
    where TViewModel : IOrderEntryViewModel, new()
    where TView : IOrderEntryView, new()
{
    private protected TViewModel orderEntryModel;
    private protected TView orderEntry;

    /// <inheritdoc />
    public override void Initialize()
    {
        base.Initialize();

        // Created with the flag set, so changes made during setup are ignored until the first
        // Populate ends.
        this.orderEntryModel = new TViewModel
        {
            IsPopulatingNow = true,
        };

        this.orderEntryModel.PropertyChanged += this.OrderEntryModel_PropertyChanged;

        this.orderEntry = new TView();

        this.orderEntry.Initialize(this.Window);
        this.orderEntry.BindingContext = this.orderEntryModel;
    }

    /// <inheritdoc />
    public override void Populate(PluginParameters? args = null)
    {
        // Exceptions are logged and not rethrown; the finally clears the flag even on failure, so
        // change notifications resume.
        try
        {
            this.orderEntryModel.IsPopulatingNow = true;

            base.Populate(args);
            this.PopulateOrderEntry(args);
        }
        catch (Exception ex)
        {
            Core.Instance.Loggers.Log(ex);
        }
        finally
        {
            this.orderEntryModel.IsPopulatingNow = false;
        }
    }

    private protected abstract OrderEntryModel? GetOrderEntryData(PluginParameters? parameters = null);

    private protected virtual void PopulateOrderEntry(PluginParameters? parameters = null)
    {
        // The lots display flag is read from the application settings before the data is applied.
        this.orderEntryModel.DisplayQuantityInLots = GetDisplayQuantityInLots();

        OrderEntryModel? orderEntryData = this.GetOrderEntryData(parameters);

        this.orderEntryModel.Populate(orderEntryData);

        // Localization runs after population so newly populated parts get localized text.
        this.Localize();
    }

    /// <summary>
    /// Indicates that plugin settings were changed. <br/>
    /// Sometimes you need to update a plugin UI.
    /// </summary>
    public override void UpdateSettings()
    {
        base.UpdateSettings();

        this.orderEntryModel.DisplayQuantityInLots = GetDisplayQuantityInLots();
    }

    /// <summary>
    /// Updates plugin localized resources
    /// </summary>
    public override void Localize()
    {
        this.orderEntry.Localize();

        base.Localize();
    }

    /// <summary>
    /// Invoked by core every 1 second
    /// </summary>
    public override void OnAsyncTimer()
    {
        // Relies on the order of the PluginState values: any state before PopulateRun skips the
        // tick.
        if (this.PluginState < PluginState.PopulateRun)
        {
            // Skipping initialization timer
            return;
        }

        this.orderEntryModel?.OnTimerTick();
        this.orderEntry?.OnTimerTick();

        base.OnAsyncTimer();
    }

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources
    /// </summary>
    public override void Dispose()
    {
        // The view is disposed before the view model it is bound to.
        this.orderEntry?.Dispose();
        this.orderEntryModel?.Dispose();

        base.Dispose();
    }

    private void OrderEntryModel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Suppresses forwarding while Populate is running or before the first Populate has ended.
        if (this.orderEntryModel.IsPopulatingNow)
            return;

        this.OnOrderEntryModelPropertyChanged(e.PropertyName);
    }

    private protected virtual void OnOrderEntryModelPropertyChanged(string? propertyName)
    {
    }

    /// <summary>
    /// The unboxing cast needs the setting value to be a bool; null or any other type throws.
    /// </summary>
    private protected static bool GetDisplayQuantityInLots() =>
        (bool)Application.Instance.Settings.GetSettingValue(DisplayQuantityInLots);
}
