// Stand-in for the trading platform's API: whether an export may replace an existing file, and the pattern its times
// are written in (the default pattern when none is given).
namespace TradingPlatform.PresentationLayer.Exporting
{
    public partial class ExporterParams
    {
        public bool OverrideFile { get; set; }

        public string DateTimePattern { get; set; }
    }
}
