namespace OrderEntryPanel.Views;

using System;

using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.PresentationLayer.Plugins;

/// <summary>
/// What an order entry plug-in asks of its view: built on the plug-in's window, then bound to the
/// view model.
/// </summary>
public interface IOrderEntryView : ILocalizable, IDisposable
{
    IBindableEntity BindingContext { get; set; }

    void Initialize(INativeWindow window);

    void OnTimerTick();
}
