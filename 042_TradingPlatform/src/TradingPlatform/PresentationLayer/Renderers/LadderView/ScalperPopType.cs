/*
 * Which order is taken first: LIFO 0, FIFO 1, or the one with max volume.
 */
using System.ComponentModel;

namespace TradingPlatform.PresentationLayer.Renderers.LadderView
{
    public enum ScalperPopType
    {
        [Description("LIFO")]
        LIFO,

        [Description("FIFO")]
        FIFO,

        [Description("Max volume")]
        MaxVolume
    }
}
