using System.Collections.Concurrent;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;

namespace TradingEmulator.TradingSimulationWithExternalSorce
{
    /// <summary>
    /// An emulated trade server whose quotes come from elsewhere: each subscribed symbol gets a
    /// generator that follows its source, and the server trades against what it hands on.
    /// </summary>
    public abstract class TradeServerEmulatorVendorExternalQuoteGenerator : TradeServerEmulatorVendor
    {
        private readonly ConcurrentDictionary<string, QuoteGeneratorFromExternalSource> generators = new ConcurrentDictionary<string, QuoteGeneratorFromExternalSource>();

        /// <summary>
        /// The generator for an emulated symbol, or null when it has no source.
        /// </summary>
        protected abstract QuoteGeneratorFromExternalSource CreateQuoteGenerator(MessageSymbol cachedInst);

        /// <summary>
        /// The first subscription of a symbol starts its generator, which runs until disconnect.
        /// </summary>
        public override void SubscribeSymbol(SubscribeQuotesParameters parameters)
        {
            if (this.generators.ContainsKey(parameters.SymbolId) || !this.dataSource.MessageSymbolDictionary.TryGetValue(parameters.SymbolId, out var symbol))
                return;
            var generator = this.CreateQuoteGenerator(symbol);
            if (generator != null && this.generators.TryAdd(parameters.SymbolId, generator))
                generator.InitializeStartValues();
        }

        public override void Disconnect()
        {
            foreach (var generator in this.generators.Values)
                generator.Dispose();
            this.generators.Clear();
            base.Disconnect();
        }
    }
}
