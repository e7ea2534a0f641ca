/*
 * Each member except NotSet 0 is a single bit, for example MiddleCenter 32 = 1 << 5, so bit masks
 * can test for them.
 */
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public enum DataGridViewContentAlignment
    {
        NotSet = 0,
        TopLeft = 1,
        TopCenter = 2,
        TopRight = 4,
        MiddleLeft = 16,
        MiddleCenter = 32,
        MiddleRight = 64,
        BottomLeft = 256,
        BottomCenter = 512,
        BottomRight = 1024,
    }
}
