// Stand-in for the trading platform's API: a drop-down item's title (its text, unless one is set).
namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class ComboItem
    {
        private string title;

        public string Title { get => this.title ?? this.Text; set => this.title = value; }
    }
}
