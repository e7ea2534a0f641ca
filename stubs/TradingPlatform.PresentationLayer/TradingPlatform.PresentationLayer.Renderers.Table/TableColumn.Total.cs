// Stand-in for the trading platform's API: whether a column shows its total (as its definition says, or as set later).
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableColumn
    {
        public bool ShowTotal
        {
            get => this.Definition.ShowTotal;
            set => this.Definition.ShowTotal = value;
        }
    }
}
