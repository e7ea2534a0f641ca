// Stand-in for the trading platform's API: marks a public member that the platform's published API leaves out.
using System;

namespace TradingPlatform.BusinessLayer
{
    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    public sealed partial class NotPublishedAttribute : Attribute
    {
    }
}
