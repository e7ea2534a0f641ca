/*
 * Up 0, Down 1, None 2, so None is not the default.
 */
using System.Reflection;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public enum UpDownType
    {
        Up,
        Down,
        None
    }
}
