namespace SymbolsLookupPlugin.TreeNodes
{
    /// <summary>
    /// A node that loads its children when the user expands it while it still holds the loading placeholder (the
    /// folder's nodes had it under an obfuscated name, 쓖.쓖쒔 with 쒵).
    /// </summary>
    internal interface SymbolSearchTreeNode
    {
        void SearchSymbols();
    }
}
