// Stand-in for the trading platform's API: the value of an item that a panel adds to its Level1 bar, with its tooltip.
namespace TradingPlatform.PresentationLayer.Plugins.Renderers.Level1Bar
{
    public partial class ToolbarRendererLevel1DataItem
    {
        public ToolbarRendererLevel1DataItem(object value, string tooltip)
        {
            this.Value = value;
            this.Tooltip = tooltip;
        }

        public object Value { get; }

        public string Tooltip { get; }
    }
}
