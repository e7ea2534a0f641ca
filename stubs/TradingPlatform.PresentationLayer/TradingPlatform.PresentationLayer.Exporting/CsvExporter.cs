// Stand-in for the trading platform's API: the platform's text exporter: writes the header and each row's cells split by
// the chosen separator; a time is written in the destination time zone.
using System;
using System.IO;
using System.Linq;

namespace TradingPlatform.PresentationLayer.Exporting
{
    public partial class CsvExporter : IExporter
    {
        public string Name => "CSV";

        public string Extension => ".csv";

        public string ExtensionWithComment => "CSV file|*.csv";

        public void Export(ExporterParams parameters)
        {
            string separator = parameters.SeparatorItem.Separator;
            using var writer = new StreamWriter(parameters.FilePath);
            writer.WriteLine(string.Join(separator, parameters.exporterData.Columns.Select(c => c.Header)));
            foreach (var row in parameters.exporterData.Rows)
                writer.WriteLine(string.Join(separator, row.Cells.Select(c => this.Text(c, parameters))));
        }

        private string Text(ExporterCell cell, ExporterParams parameters)
        {
            if (cell.Value is not DateTime time || parameters.DestinationTimezone == null)
                return cell.FormattedValue ?? Convert.ToString(cell.Value, System.Globalization.CultureInfo.InvariantCulture);
            var utc = time.Kind == DateTimeKind.Utc || parameters.SourceTimezone == null ? time : TimeZoneInfo.ConvertTimeToUtc(DateTime.SpecifyKind(time, DateTimeKind.Unspecified), parameters.SourceTimezone.TimeZoneInfo);
            return TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(utc, DateTimeKind.Utc), parameters.DestinationTimezone.TimeZoneInfo).ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
