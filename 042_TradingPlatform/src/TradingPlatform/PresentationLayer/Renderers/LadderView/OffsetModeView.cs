/*
 * Units an offset is shown in: Ticks 0, TicksFractionalForForex 1, Points 2.
 */
using System.Reflection;

namespace TradingPlatform.PresentationLayer.Renderers.LadderView
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public enum OffsetModeView
    {
        Ticks,

        TicksFractionalForForex,

        Points
    }
}
