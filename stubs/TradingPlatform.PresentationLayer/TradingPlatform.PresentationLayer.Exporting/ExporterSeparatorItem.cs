// Stand-in for the trading platform's API: the separators that an exported text file's values may be split by.
namespace TradingPlatform.PresentationLayer.Exporting
{
    public partial class ExporterSeparatorItem
    {
        public static readonly ExporterSeparatorItem Comma = new ExporterSeparatorItem("Comma", ",");
        public static readonly ExporterSeparatorItem Semicolon = new ExporterSeparatorItem("Semicolon", ";");
        public static readonly ExporterSeparatorItem Tab = new ExporterSeparatorItem("Tab", "\t");
        public static readonly ExporterSeparatorItem Whitespace = new ExporterSeparatorItem("Space", " ");

        private ExporterSeparatorItem(string formattedName, string separator)
        {
            this.FormattedName = formattedName;
            this.Separator = separator;
        }

        public string FormattedName { get; }

        public string Separator { get; }
    }
}
