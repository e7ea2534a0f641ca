// Stand-in for the trading platform's API: a bar's volume analysis measured by two data sources (IVolumeAnalysisResult).
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class VolumeAnalysisResult : IVolumeAnalysisResult
    {
        public VolumeAnalysisResult(VolumeAnalysisData data, Symbol symbol, long utcTimeTicks, VolumeAnalysisField dataSource1, VolumeAnalysisField dataSource2)
        {
            this.VolumeAnalysisData = data;
            this.Symbol = symbol;
            this.UtcTimeTicks = utcTimeTicks;
            this.SortedPriceLevels = new SortedList<double, VolumeAnalysisItem>(data.PriceLevels);
            (this.DeltaMin, this.DeltaMax, this.PriceLevelsOfMaxValueDataSource1) = Measure(this.SortedPriceLevels, dataSource1);
            (this.DeltaMinDataSource2, this.DeltaMaxDataSource2, this.PriceLevelsOfMaxValueDataSource2) = Measure(this.SortedPriceLevels, dataSource2);
        }

        public VolumeAnalysisData VolumeAnalysisData { get; }

        public Symbol Symbol { get; }

        public long UtcTimeTicks { get; }

        public SortedList<double, VolumeAnalysisItem> SortedPriceLevels { get; }

        public Dictionary<double, double> PriceLevelsOfMaxValueDataSource1 { get; }

        public Dictionary<double, double> PriceLevelsOfMaxValueDataSource2 { get; }

        public double DeltaMax { get; }

        public double DeltaMin { get; }

        public double DeltaMaxDataSource2 { get; }

        public double DeltaMinDataSource2 { get; }

        private static (double Min, double Max, Dictionary<double, double> AtMax) Measure(SortedList<double, VolumeAnalysisItem> levels, VolumeAnalysisField field)
        {
            if (levels.Count == 0)
                return (0, 0, new Dictionary<double, double>());
            var values = levels.ToDictionary(l => l.Key, l => l.Value.GetValue(field));
            double max = values.Values.Max();
            return (values.Values.Min(), max, values.Where(v => v.Value == max).ToDictionary(v => v.Key, v => v.Value));
        }
    }
}
