// Stand-in for the trading platform's API: the system's settings that the UI follows.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class SystemParameters
    {
        /// <summary>The left and right mouse buttons are swapped.</summary>
        public bool SwapButtons { get; set; }
    }
}
