// Stand-in for the trading platform's API: a tool view's mouse state.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ToolViewMouseState
    {
        /// <summary>The tool is being dragged.</summary>
        public bool 쑽쓰 { get; set; }
    }
}
