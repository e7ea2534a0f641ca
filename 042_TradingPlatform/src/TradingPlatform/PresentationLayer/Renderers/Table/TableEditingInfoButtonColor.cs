/*
 * Button color roles, numbered from Default 0 to Red 7.
 */
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public enum TableEditingInfoButtonColor
    {
        Default,
        Buy,
        Sell,
        Warning,
        Info,
        Danger,
        Green,
        Red
    }
}
