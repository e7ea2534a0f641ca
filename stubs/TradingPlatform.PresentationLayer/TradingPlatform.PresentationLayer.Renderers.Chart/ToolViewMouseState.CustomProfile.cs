// Stand-in for the trading platform's API: a tool view's mouse state while the user is still placing its points.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ToolViewMouseState
    {
        /// <summary>The tool is being placed (its points not all set yet).</summary>
        public bool 쑽쒈 { get; set; }
    }
}
