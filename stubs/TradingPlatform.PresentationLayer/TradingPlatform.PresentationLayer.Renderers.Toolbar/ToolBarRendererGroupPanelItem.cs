// Stand-in for the trading platform's API: a tab of a group panel's tab strip (selected or not; the plug-in tells what a
// click on it shows).
namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public partial class ToolBarRendererGroupPanelItem : ToolBarRendererBaseItem
    {
        public bool Selected { get; set; }
        public bool IsSimulated { get; set; }
        public bool AllowClose { get; set; }
        public bool AllowBurger { get; set; }

        public override string ToString() => base.ToString() + (this.Selected ? " selected" : string.Empty);
    }
}
