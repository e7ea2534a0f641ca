// Stand-in for the trading platform's API: the system's settings that the UI follows (the mouse buttons swapped or not).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class ApplicationEnvironment
    {
        public SystemParameters SystemParameters { get; } = new SystemParameters();
    }
}
