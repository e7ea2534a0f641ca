/*
 * Strike symbols for one option series are loaded off the UI thread and shown as plain child nodes
 * that carry the Symbol in Tag, while series nodes order themselves by exchange and then
 * expiration.
 */
using SymbolsLookupPlugin.TreeNodes;
using SymbolsLookupPlugin;
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.GDI.Tree;

/// <summary>
/// Series node whose strikes are fetched only when SearchSymbols is called; it starts collapsed.
/// </summary>
internal class OptionSerieNode : TreeNode, SymbolSearchTreeNode
{
    private readonly OptionSerie optionSerie;

    public OptionSerieNode(OptionSerie optionSerie) : base(optionSerie.VisualName)
    {
        this.optionSerie = optionSerie;
        Collapsed = true;
    }

    public async void SearchSymbols()
    {
        List<Symbol> strikeSymbols = new List<Symbol>();
        await System.Threading.Tasks.Task.Factory.StartNew(delegate
        {
            // A failed request is logged and leaves the list empty, so the children are still
            // cleared and the series shows no strikes.
            try
            {
                IList<Symbol> strikes = Core.Instance.GetStrikes(optionSerie);
                if (strikes != null)
                    strikeSymbols.AddRange(strikes);
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex, null, LoggingLevel.Error, null);
            }
        });
        // Drawing is suspended while the children are replaced, then re-enabled before a single
        // redraw of the buffer.
        Drawable.SuspendDrawing = true;
        Nodes.Clear();
        foreach (Symbol current in strikeSymbols)
        {
            TreeNode treeNode = new TreeNode(current.Name)
            {
                Tag = current
            };
            Nodes.Add(treeNode);
        }
        Nodes.Sort();
        Drawable.SuspendDrawing = false;
        Drawable.RedrawBuffer();
    }

    public override int CompareTo(object obj)
    {
        OptionSerieNode other = obj as OptionSerieNode;
        // Returning -1 places this node before any sibling that is not a series node.
        if (other == null)
        {
            return -1;
        }
        // The exchange comparison runs only when this series has an exchange; with the same
        // exchange, the earlier expiration sorts first, and equal expirations fall back to the
        // base comparison.
        if (optionSerie.Exchange != null)
        {
            int exchangeOrder = optionSerie.Exchange.CompareTo(other.optionSerie.Exchange);
            if (exchangeOrder != 0)
            {
                return exchangeOrder;
            }
        }
        int expirationOrder = optionSerie.ExpirationDate.CompareTo(other.optionSerie.ExpirationDate);
        if (expirationOrder != 0)
        {
            return expirationOrder;
        }
        return base.CompareTo(obj);
    }
}
