using LocalCopyTradingPanel.Models;

namespace LocalCopyTradingPanel
{
    /// <summary>
    /// The symbols mapping table's texts and the names of the symbols that its symbol cells show: the row titles give
    /// their own names; the symbol a cell shows is the child symbol of a lead symbol's map, and the symbol of a
    /// follower's map (the maps' property names).
    /// </summary>
    internal static class LocalLocalization
    {
        internal static string CreateParentSymbol() => nameof(CreateParentSymbol);
        internal static string CreateChildSymbol() => nameof(CreateChildSymbol);
        internal static string CreateMapping() => nameof(SymbolMapModel.ChildSymbol);
        internal static string CreateDependency() => nameof(DependencySymbolMapModel.Symbol);
    }
}
