// Stand-in for the trading platform's API: separators are drop-down values (ordered by their names).
using System;

namespace TradingPlatform.PresentationLayer.Exporting
{
    public partial class ExporterSeparatorItem : IComparable
    {
        public int CompareTo(object obj) => string.CompareOrdinal(this.FormattedName, (obj as ExporterSeparatorItem)?.FormattedName);
    }
}
