// Stand-in for the trading platform's API: the group (name) of a radio button: one checked button per group.
namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class RadioButtonViewController
    {
        public string Name { get; set; }
    }
}
