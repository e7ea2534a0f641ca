// Stand-in for the trading platform's API: the base of what a vendor pushes to the platform.
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.BusinessLayer.Integration
{
    public abstract partial class Message
    {
    }
}
