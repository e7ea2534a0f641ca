// Stand-in for the trading platform's API: marks a plug-in's member that the platform shares with the other parts of
// the program (e.g. a count shown on the main toolbar).
using System;

namespace TradingPlatform.PresentationLayer.Plugins
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Method)]
    public sealed class SharedMemberAttribute : Attribute
    {
    }
}
