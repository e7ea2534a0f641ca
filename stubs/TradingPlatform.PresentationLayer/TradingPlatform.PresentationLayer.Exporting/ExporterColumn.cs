// Stand-in for the trading platform's API: a column of an exported table (its header and whether it is exported).
namespace TradingPlatform.PresentationLayer.Exporting
{
    public partial class ExporterColumn
    {
        public string Header { get; set; }

        public bool Visible { get; set; } = true;
    }
}
