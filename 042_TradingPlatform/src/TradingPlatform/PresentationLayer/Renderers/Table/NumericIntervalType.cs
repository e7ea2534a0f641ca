/*
 * Which ends of a numeric interval are included: Closed includes both ends and Open includes
 * neither.
 */
using System.Reflection;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public enum NumericIntervalType
    {
        Closed,
        RightOpen,
        LeftOpen,
        Open
    }
}
