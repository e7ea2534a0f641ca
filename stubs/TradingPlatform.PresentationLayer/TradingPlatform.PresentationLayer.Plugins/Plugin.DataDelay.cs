// Stand-in for the trading platform's API: the data delay that a plug-in reports, which its window shows.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin
    {
        /// <summary>The delay of the plug-in's data in milliseconds; 0 when on time.</summary>
        public int DataDelayMs { get; private set; }

        protected void UpdateDelayState(int delayMs) => this.DataDelayMs = delayMs;
    }
}
