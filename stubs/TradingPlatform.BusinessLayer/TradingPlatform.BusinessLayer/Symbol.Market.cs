// Stand-in for the trading platform's API: what a symbol's volume counts (as its connection says) and its loading state.
namespace TradingPlatform.BusinessLayer
{
    public partial class Symbol
    {
        public SymbolVolumeType VolumeType => this.message?.VolumeType ?? default;

        /// <summary>A symbol made from its connection's message is fully loaded.</summary>
        public BusinessObjectState State => BusinessObjectState.Fully;
    }
}
