/*
 * Futures root node whose children are option underliers: contracts with no available options are
 * dropped, and each remaining contract becomes an OptionUnderlierNode.
 */
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.GDI.Tree;

internal class OptionFuturesRootNode : FuturesRootNode
{
    private bool isOptionMode;

    public bool IsOptionMode
    {
        get
        {
            return isOptionMode;
        }
        set
        {
            isOptionMode = value;
        }
    }

    public OptionFuturesRootNode(Symbol symbol, bool expandByDefault) : base(symbol, expandByDefault)
    {
    }

    public OptionFuturesRootNode(string text, string exchangeId, string source, bool expandByDefault) : base(text, exchangeId, source, expandByDefault)
    {
    }

    protected override bool IsExcluded(Symbol symbol)
    {
        return symbol.AvailableOptions == AvailableDerivatives.None;
    }

    protected override TreeNode CreateNode(Symbol symbol)
    {
        OptionUnderlierNode node = new OptionUnderlierNode(symbol);
        // Outside option mode the child gets a loading placeholder so it can be expanded to load
        // its series; IsOptionMode is false unless set.
        if (!IsOptionMode)
        {
            node.Collapsed = true;
            node.Nodes.Add(SymbolsLookupPlugin.SymbolsLookupPlugin.CreateLoadingTreeNode());
        }
        return node;
    }
}
