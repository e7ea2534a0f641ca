/*
 * A label is placed Above (0) or Before (1) its value.
 */
namespace TradingPlatform.PresentationLayer.Renderers.Level1Bar
{
    public enum Level1barLabelPlacement { Above, Before }
}
