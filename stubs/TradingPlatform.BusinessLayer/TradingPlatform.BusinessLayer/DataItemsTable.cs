// Stand-in for the trading platform's API: a volume analysis as a table of price rows for one field: its rows from the
// lowest price up, its total, its two largest rows (by size) and its value area (the rows around the largest one that
// hold a given percent of the total).
using System;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public partial class DataItemsTable
    {
        public VolumeDataItem[] DataItems { get; private set; } = Array.Empty<VolumeDataItem>();
        public double Total { get; private set; }
        public double MaxItem { get; private set; }
        public int MaxItemIndex { get; private set; }
        public double MaxItem2 { get; private set; }
        public int MaxItemIndex2 { get; private set; }
        public double LowestPrice { get; private set; } = double.NaN;
        public double HighestPrice { get; private set; } = double.NaN;

        private VolumeAnalysisField field;

        /// <summary>The rows of the data's price levels (those from minPrice to maxPrice, when minPrice is not above it).</summary>
        public static DataItemsTable CreateDataItemsTable(VolumeAnalysisData data, VolumeAnalysisField field, bool sortByPrice, double minPrice, double maxPrice)
        {
            var table = new DataItemsTable { field = field };
            var levels = data?.PriceLevels.Where(l => minPrice > maxPrice || l.Key >= minPrice && l.Key <= maxPrice) ?? Enumerable.Empty<System.Collections.Generic.KeyValuePair<double, VolumeAnalysisItem>>();
            if (sortByPrice)
                levels = levels.OrderBy(l => l.Key);
            table.DataItems = levels.Select(l => new VolumeDataItem { Price = l.Key, Item = l.Value }).ToArray();
            if (table.DataItems.Length == 0)
                return table;
            table.LowestPrice = table.DataItems.Min(i => i.Price);
            table.HighestPrice = table.DataItems.Max(i => i.Price);
            table.MaxItem2 = table.MaxItem = double.MinValue;
            for (var i = 0; i < table.DataItems.Length; i++)
            {
                var value = table.DataItems[i].GetValue(field);
                table.Total += value;
                value = Math.Abs(value);
                if (value > table.MaxItem)
                {
                    (table.MaxItem2, table.MaxItemIndex2) = (table.MaxItem, table.MaxItemIndex);
                    (table.MaxItem, table.MaxItemIndex) = (value, i);
                }
                else if (value > table.MaxItem2)
                    (table.MaxItem2, table.MaxItemIndex2) = (value, i);
            }
            return table;
        }

        /// <summary>From the largest row, takes the larger neighbour each time until the rows hold the percent of the total.</summary>
        public ValueAreaRange CalculateValueArea(double percent)
        {
            var range = new ValueAreaRange { BottomPriceIndex = this.MaxItemIndex, TopPriceIndex = this.MaxItemIndex };
            if (this.DataItems.Length == 0)
                return range;
            double Size(int index) => Math.Abs(this.DataItems[index].GetValue(this.field));
            var total = Enumerable.Range(0, this.DataItems.Length).Sum(Size);
            var sum = Size(this.MaxItemIndex);
            while (sum < total * percent / 100 && (range.BottomPriceIndex > 0 || range.TopPriceIndex < this.DataItems.Length - 1))
            {
                var below = range.BottomPriceIndex > 0 ? Size(range.BottomPriceIndex - 1) : -1;
                var above = range.TopPriceIndex < this.DataItems.Length - 1 ? Size(range.TopPriceIndex + 1) : -1;
                if (above >= below)
                    sum += Size(++range.TopPriceIndex);
                else
                    sum += Size(--range.BottomPriceIndex);
            }
            return range;
        }

        public class ValueAreaRange
        {
            public int BottomPriceIndex;
            public int TopPriceIndex;
        }
    }
}
