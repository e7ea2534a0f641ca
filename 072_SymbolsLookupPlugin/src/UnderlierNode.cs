/*
 * Holds an optional underlier Symbol and a list of symbols added before any child nodes exist;
 * sibling underlier nodes are ordered through SymbolNode.CompareSymbols.
 */
using SymbolsLookupPlugin.TreeNodes;
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.GDI.Tree;

/// <summary>
/// Base node for an underlier: gathers symbols first, builds child nodes later, and loads children
/// lazily through SearchSymbols.
/// </summary>
internal abstract class UnderlierNode : TreeNode, SymbolSearchTreeNode
{
    private Symbol underlier;

    protected readonly List<Symbol> collectedSymbols;

    public Symbol Underlier
    {
        get
        {
            return underlier;
        }
        private set
        {
            underlier = value;
        }
    }

    protected UnderlierNode(Symbol symbol) : base(symbol?.Name)
    {
        Underlier = symbol;
        collectedSymbols = new List<Symbol>();
        // With a null symbol, Tag and ToolTipText stay unset and Text is null, leaving a subclass
        // to fill them in.
        if (Underlier != null)
        {
            Tag = Underlier.Id;
            ToolTipText = Underlier.Name + a.s.쒵() + Underlier.Description + a.s.쓢();
        }
        Collapsed = true;
    }

    public void AddSymbol(Symbol symbol)
    {
        collectedSymbols.Add(symbol);
    }

    public virtual void PopulateCollectedSymbols()
    {
        foreach (Symbol symbol in collectedSymbols)
        {
            SymbolNode node = new SymbolNode(symbol);
            base.Nodes.Add(node);
        }
        // The loading placeholder is always appended after the collected symbols, so the node
        // stays expandable for SearchSymbols.
        base.Nodes.Add(SymbolsLookupPlugin.SymbolsLookupPlugin.CreateLoadingTreeNode());
    }

    public override int CompareTo(object obj)
    {
        UnderlierNode other = obj as UnderlierNode;
        // Returning -1 places this node before any node that is not an UnderlierNode; a missing
        // underlier on either side falls back to the base comparison.
        if (other == null)
        {
            return -1;
        }
        if (Underlier == null)
        {
            return base.CompareTo(obj);
        }
        if (other.Underlier == null)
        {
            return base.CompareTo(obj);
        }
        return SymbolNode.CompareSymbols(Underlier, other.Underlier);
    }

    public abstract void SearchSymbols();
}
