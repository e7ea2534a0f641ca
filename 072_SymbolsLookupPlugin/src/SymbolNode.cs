/*
 * Leaf node for one symbol that holds the Symbol in Tag and orders symbols by type and then by
 * keys specific to that type; CompareSymbols is shared with UnderlierNode.
 */
using System;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.GDI.Tree;

internal class SymbolNode : TreeNode
{
    public SymbolNode(Symbol symbol) : base(symbol.Name)
    {
        Tag = symbol;
        SymbolDescription = symbol.Description;
        DrawSymbolsDescription = true;
        ToolTipText = symbol.Name + a.s.쒵() + symbol.Description + a.s.쓢();
    }

    public override int CompareTo(object obj)
    {
        Symbol symbol = Tag as Symbol;
        Symbol otherSymbol = (obj as SymbolNode)?.Tag as Symbol;
        // If either side has no Symbol in Tag, ordering falls back to the base TreeNode
        // comparison.
        if (symbol == null)
            return base.CompareTo(obj);
        if (otherSymbol == null)
            return base.CompareTo(obj);
        return CompareSymbols(symbol, otherSymbol);
    }

    internal static int CompareSymbols(Symbol left, Symbol right)
    {
        // Symbol type is the first key, so symbols of different types never interleave; ties at
        // each later step move on to the next key, and Name settles anything still equal.
        int result = left.SymbolType.CompareTo(right.SymbolType);
        if (result == 0)
            switch (left.SymbolType)
            {
                case SymbolType.Futures:
                    if (result == 0 && left.Underlier != null && right.Underlier != null)
                        result = left.Underlier.CompareTo(right.Underlier);
                    if (result == 0 && !string.IsNullOrEmpty(left.Root) && !string.IsNullOrEmpty(right.Root))
                        result = left.Root.CompareTo(right.Root);
                    // Only Continuous is ranked: a continuous contract sorts before any other
                    // type, while two differing non-continuous types tie and go on to expiration
                    // date.
                    if (result == 0)
                        if (left.FutureContractType == right.FutureContractType)
                            result = 0;
                        else if (left.FutureContractType == FutureContractType.Continuous)
                            result = -1;
                        else if (right.FutureContractType == FutureContractType.Continuous)
                            result = 1;
                    if (result == 0)
                        result = left.ExpirationDate.CompareTo(right.ExpirationDate);
                    break;
                case SymbolType.Options:
                    // Options compare underliers by Name rather than by Symbol; for example, with
                    // the same underlier and expiration, strikes 100 and 105 put the 100 strike
                    // first.
                    if (result == 0 && left.Underlier != null && right.Underlier != null)
                        result = left.Underlier.Name.CompareTo(right.Underlier.Name);
                    if (result == 0)
                        result = left.ExpirationDate.CompareTo(right.ExpirationDate);
                    if (result == 0)
                        result = left.StrikePrice.CompareTo(right.StrikePrice);
                    if (result == 0)
                        result = left.OptionType.CompareTo(right.OptionType);
                    break;
            }
        if (result == 0)
            result = left.Name.CompareTo(right.Name);
        return result;
    }
}
