namespace OrderEntryPanel.ViewModels;

using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;

/// <summary>
/// The view model of a screen opened for one position; it closes the screen's window itself.
/// </summary>
public interface IPositionViewModel : IOrderEntryViewModel
{
    INativeWindow Window { get; set; }

    Position Position { get; set; }
}
