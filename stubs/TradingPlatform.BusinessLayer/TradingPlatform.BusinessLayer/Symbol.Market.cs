// Stand-in for the trading platform's API: what a symbol's volume counts (as its connection says), its loading state, the
// side rule of its volume analysis, its quantity step and whether it rolls over (a future with a root).
namespace TradingPlatform.BusinessLayer
{
    public partial class Symbol
    {
        public SymbolVolumeType VolumeType => this.message?.VolumeType ?? default;

        /// <summary>A symbol made from its connection's message is fully loaded.</summary>
        public BusinessObjectState State => BusinessObjectState.Fully;

        public DeltaCalculationType GetDeltaCalculationTypeForVolumeAnalysis() => this.DeltaCalculationType;

        /// <summary>The smallest change of a quantity in units (a lot step of lots).</summary>
        public double NotionalValueStep => this.LotStep * this.LotSize;

        public bool IsAllowedForRollover() => this.SymbolType == SymbolType.Futures && !string.IsNullOrEmpty(this.Root);
    }
}
