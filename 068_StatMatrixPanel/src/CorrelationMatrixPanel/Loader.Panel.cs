using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TradingPlatform.BusinessLayer;

namespace CorrelationMatrixPanel
{
    /// <summary>The names under which the panel (its MainWindow.Loader) calls the loader.</summary>
    sealed internal partial class Loader
    {
        internal void Stop() => Cancel();

        internal void Clear() => ClearAll();

        internal void Add(IEnumerable<Symbol> symbols) => AddSymbols(symbols.ToList());

        internal void Remove(string symbolName) => RemoveSymbol(symbolName);

        internal void Reorder(List<string> symbolIds) => ApplyColumnOrder(symbolIds);

        /// <summary>Loads the symbols not loaded yet.</summary>
        internal Task LoadAsync() => LoadRemaining();

        /// <summary>Loads all the symbols again.</summary>
        internal Task ReloadAsync() => Start();

        internal void OnLoaderAction(LoaderAction handler) => OnLoaded += handler;

        internal void OnLoaderResponce(LoaderResponce handler) => OnResponce += handler;
    }
}
