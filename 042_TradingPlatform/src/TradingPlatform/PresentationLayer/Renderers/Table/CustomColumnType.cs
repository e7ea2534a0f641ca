/*
 * Custom column content: None 0, Value 1 or Button 2.
 */
using System.Reflection;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public enum CustomColumnType
    {
        None,
        Value,
        Button
    }
}
