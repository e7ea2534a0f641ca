/*
 * Unknown 0 is the default; Left is 1 and Right is 2.
 */
namespace TradingPlatform.PresentationLayer.Renderers.LadderView
{
    public enum VariableTickMovemementType
    {
        Unknown,
        Left,
        Right
    }
}
