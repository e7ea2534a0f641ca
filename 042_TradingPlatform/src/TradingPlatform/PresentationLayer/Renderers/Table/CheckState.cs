/*
 * Three-state check value: Unchecked 0, Checked 1, Indeterminate 2.
 */
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public enum CheckState
    {
        Unchecked,
        Checked,
        Indeterminate
    }
}
