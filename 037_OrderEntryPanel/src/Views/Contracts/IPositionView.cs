namespace OrderEntryPanel.Views;

/// <summary>
/// The view of a screen opened for one position.
/// </summary>
public interface IPositionView : IOrderEntryView
{
    bool DisplayQuantityInLots { get; set; }
}
