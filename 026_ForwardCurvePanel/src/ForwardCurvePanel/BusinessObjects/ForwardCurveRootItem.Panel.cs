namespace ForwardCurvePanel.BusinessObjects
{
    /// <summary>The names under which the panel changes a root's curve points (custom points added, removed, sorted).</summary>
    internal sealed partial class ForwardCurveRootItem
    {
        /// <summary>A custom point made from the given one (its date and price).</summary>
        public ForwardCurveExpDateItem AddExpDate(ForwardCurveExpDateItem source) => AddCustomItem(source);

        public void RemoveExpDate(ForwardCurveExpDateItem item) => RemoveItem(item);

        /// <summary>Puts the points in order of their dates again (after a date changed).</summary>
        public void ApplyExpDates() => SortExpDates();
    }
}
