using System;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.GDI.Tree;

/// <summary>
/// Tree leaf for one symbol; the Symbol itself is kept in Tag so sorting and selection can read it
/// back.
/// </summary>
internal class SymbolNode : TreeNode
{
    public SymbolNode(Symbol symbol) : base(symbol.Name)
    {
        Tag = symbol;
        SymbolDescription = symbol.Description;
        DrawSymbolsDescription = true;
        ToolTipText = symbol.Name + a.s.쒵() + symbol.Description + a.s.쓢();
    }

    /// <summary>
    /// Falls back to the base text comparison when either side is not a SymbolNode carrying a
    /// Symbol.
    /// </summary>
    public override int CompareTo(object obj)
    {
        Symbol symbol = Tag as Symbol;
        Symbol symbol2 = (obj as SymbolNode)?.Tag as Symbol;
        if (symbol == null)
            return base.CompareTo(obj);
        if (symbol2 == null)
            return base.CompareTo(obj);
        return CompareSymbols(symbol, symbol2);
    }

    /// <summary>
    /// Orders by symbol type first, then by type-specific keys, and finally by name so that
    /// distinct symbols of equal keys still get a stable order.
    /// </summary>
    internal static int CompareSymbols(Symbol left, Symbol right)
    {
        int num = left.SymbolType.CompareTo(right.SymbolType);
        if (num == 0)
            switch (left.SymbolType)
            {
                // Futures sort by underlier, then root, then continuous contracts ahead of dated
                // ones, then by expiration.
                case SymbolType.Futures:
                    if (num == 0 && left.Underlier != null && right.Underlier != null)
                        num = left.Underlier.CompareTo(right.Underlier);
                    if (num == 0 && !string.IsNullOrEmpty(left.Root) && !string.IsNullOrEmpty(right.Root))
                        num = left.Root.CompareTo(right.Root);
                    // Only a continuous contract is pushed up; two different non-continuous types
                    // stay equal here and fall through to expiration.
                    if (num == 0)
                        if (left.FutureContractType == right.FutureContractType)
                            num = 0;
                        else if (left.FutureContractType == FutureContractType.Continuous)
                            num = -1;
                        else if (right.FutureContractType == FutureContractType.Continuous)
                            num = 1;
                    if (num == 0)
                        num = left.ExpirationDate.CompareTo(right.ExpirationDate);
                    break;
                // Options sort by underlier name, expiration, strike, then option type, so each
                // strike's calls and puts sit together.
                case SymbolType.Options:
                    if (num == 0 && left.Underlier != null && right.Underlier != null)
                        num = left.Underlier.Name.CompareTo(right.Underlier.Name);
                    if (num == 0)
                        num = left.ExpirationDate.CompareTo(right.ExpirationDate);
                    if (num == 0)
                        num = left.StrikePrice.CompareTo(right.StrikePrice);
                    if (num == 0)
                        num = left.OptionType.CompareTo(right.OptionType);
                    break;
            }
        if (num == 0)
            num = left.Name.CompareTo(right.Name);
        return num;
    }
}
