// Stand-in for the trading platform's API: an alert that a table holds for its rows (its actions colour or act on them).
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableAlert : AlertBase
    {
        public TableAlert(string name)
            : base(name)
        {
        }
    }
}
