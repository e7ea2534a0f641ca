// Stand-in for the trading platform's API: whether a column is shown.
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableColumn
    {
        public bool Visible { get => this.visible; set => this.visible = value; }
    }
}
