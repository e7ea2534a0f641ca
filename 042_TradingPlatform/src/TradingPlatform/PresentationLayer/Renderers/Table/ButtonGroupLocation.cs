/*
 * A button's place in its group: None 0, First, Last or Middle.
 */
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public enum ButtonGroupLocation
    {
        None,
        First,
        Last,
        Middle
    }
}
