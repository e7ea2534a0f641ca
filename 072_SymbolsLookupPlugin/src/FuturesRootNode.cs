/*
 * Tree node for one futures root that lists its contracts. Symbols gathered through AddSymbol
 * become child nodes in PopulateCollectedSymbols. When the node is not expanded by default,
 * SearchSymbols later replaces every child with the full contract list from Core. That list is
 * fetched by underlier symbol when one exists, otherwise by root name, exchange id and connection
 * id. Index-type contracts go under one collapsed group child that stays first, and subclasses
 * filter and build children through IsExcluded and CreateNode.
 */
using SymbolsLookupPlugin;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.GDI.Tree;

internal class FuturesRootNode : UnderlierNode
{
    internal readonly string RootName;
    internal readonly string ConnectionId;
    internal readonly string ExchangeId;
    private readonly bool expandByDefault;

    public FuturesRootNode(Symbol symbol, bool expandByDefault) : base(symbol)
    {
        this.expandByDefault = expandByDefault;
        Collapsed = !this.expandByDefault;
    }

    /// <summary>
    /// Used when only a root name is known; Underlier stays null, so SearchSymbols queries Core by
    /// RootName, ExchangeId and ConnectionId.
    /// </summary>
    public FuturesRootNode(string text, string exchangeId, string source, bool expandByDefault) : base((Symbol)null)
    {
        RootName = text;
        ExchangeId = exchangeId;
        ConnectionId = source;
        this.expandByDefault = expandByDefault;
        Tag = RootName;
        Text = RootName;
        ToolTipText = RootName;
        Collapsed = !this.expandByDefault;
    }

    public override void PopulateCollectedSymbols()
    {
        AddContractNodes(collectedSymbols);
        // A collapsed node gets a loading placeholder so it can be expanded; SearchSymbols clears
        // it along with the collected contracts.
        if (!expandByDefault)
        {
            base.Nodes.Add(SymbolsLookupPlugin.SymbolsLookupPlugin.CreateLoadingTreeNode());
        }
    }

    public async override void SearchSymbols()
    {
        // Nodes expanded by default keep only the collected symbols and never query Core.
        if (expandByDefault)
        {
            return;
        }
        List<Symbol> contracts = new List<Symbol>();
        await Task.Factory.StartNew(delegate
        {
            IList<Symbol> list = ((Underlier != null) ? Core.Instance.GetFutureContracts(Underlier) : Core.Instance.GetFutureContracts(RootName, ExchangeId, ConnectionId));
            if (list != null)
            {
                contracts.AddRange(list);
            }
        });
        Drawable.SuspendDrawing = true;
        Nodes.Clear();
        AddContractNodes(contracts);
        Drawable.SuspendDrawing = false;
        Drawable.RedrawBuffer();
    }

    private void AddContractNodes(List<Symbol> symbols)
    {
        List<TreeNode> list = new List<TreeNode>();
        foreach (Symbol item in symbols)
        {
            if (!IsExcluded(item))
            {
                TreeNode treeNode = CreateNode(item);
                if (item.FutureContractType == FutureContractType.Index)
                {
                    list.Add(treeNode);
                    continue;
                }
                base.Nodes.Add(treeNode);
            }
        }
        // Sorting runs before the index group is inserted, so the group stays at position 0
        // instead of being sorted among the contracts.
        base.Nodes.Sort();
        if (list.Any())
        {
            TreeNode treeNode2 = new TreeNode(loc.key(a.s.쓃()))
            {
                Collapsed = true
            };
            treeNode2.Nodes.AddRange(list);
            base.Nodes.Insert(0, treeNode2);
        }
    }

    protected virtual bool IsExcluded(Symbol symbol)
    {
        return false;
    }

    protected virtual TreeNode CreateNode(Symbol symbol)
    {
        return new SymbolNode(symbol);
    }
}
