// Stand-in for the trading platform's API: what a symbol's volume counts (as its connection says), the side rule of its volume
// analysis, its quantity step and whether it rolls over (a future with a root).
namespace TradingPlatform.BusinessLayer
{
    public partial class Symbol
    {
        public SymbolVolumeType VolumeType => this.message?.VolumeType ?? default;

        public DeltaCalculationType GetDeltaCalculationTypeForVolumeAnalysis() => this.DeltaCalculationType;

        /// <summary>The smallest change of a quantity in units (a lot step of lots).</summary>
        public double NotionalValueStep => this.LotStep * this.LotSize;

        public bool IsAllowedForRollover() => this.SymbolType == SymbolType.Futures && !string.IsNullOrEmpty(this.Root);
    }
}
