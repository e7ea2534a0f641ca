// Stand-in for the trading platform's API: what an exporter is asked to write: the table, the file, the separator, and
// the time zone that its times are in and the one they are written in.

namespace TradingPlatform.PresentationLayer.Exporting
{
    public partial class ExporterParams
    {
        public ExporterData exporterData { get; set; }

        public string FilePath { get; set; }

        public ExporterSeparatorItem SeparatorItem { get; set; } = ExporterSeparatorItem.Comma;

        public TradingPlatform.BusinessLayer.TimeZone SourceTimezone { get; set; }

        public TradingPlatform.BusinessLayer.TimeZone DestinationTimezone { get; set; }
    }
}
