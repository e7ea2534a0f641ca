// Stand-in for the trading platform's API: a mouse event made by a derived event (a chart's) that sets its place and
// button itself.
namespace TradingPlatform.BusinessLayer.Native
{
    public partial class NativeMouseEventArgs
    {
        protected NativeMouseEventArgs()
        {
        }
    }
}
