/*
 * Which orders of a group a cancel applies to: all, the first or the last. All is 0.
 */
using System.ComponentModel;

namespace TradingPlatform.PresentationLayer.Renderers.LadderView
{
    public enum ScalperGroupCancellationMode
    {
        [Description("Cancel all")]
        All,

        [Description("Cancel first")]
        First,

        [Description("Cancel last")]
        Last
    }
}
