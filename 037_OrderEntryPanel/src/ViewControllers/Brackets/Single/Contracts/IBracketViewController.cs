namespace OrderEntryPanel.ViewControllers.Brackets.Single;

using System;

using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.PresentationLayer.Plugins;

/// <summary>
/// A stop-loss or take-profit control of an order entry view, bound to its view model.
/// </summary>
public interface IBracketViewController : IBindableEntity, ILocalizable, IDisposable
{
    bool Visible { get; set; }

    bool Show { get; set; }

    void Initialize();

    void Populate();

    void OnTimerTick();
}
