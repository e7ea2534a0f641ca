namespace OrderEntryPanel.ViewModels;

using System;

using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.PresentationLayer.Plugins.OrderEntry;

/// <summary>
/// What an order entry plug-in asks of its view model: filled from the order entry data, ticked by
/// the plug-in's timer and quiet while it is being filled.
/// </summary>
public interface IOrderEntryViewModel : IBindableEntity, IDisposable
{
    bool IsPopulatingNow { get; set; }

    bool DisplayQuantityInLots { get; set; }

    void Populate(OrderEntryModel model);

    void OnTimerTick();
}
