/*
 * Tree node for one exchange: it shows the exchange name, keeps the exchange id in Tag, and orders
 * itself against sibling exchange nodes by the exchange's own comparison.
 */
using System;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.GDI.Tree;

internal class ExchangeNode : TreeNode
{
    private Exchange exchange;

    public Exchange Exchange
    {
        get
        {
            return exchange;
        }
        private set
        {
            exchange = value;
        }
    }

    public ExchangeNode(Exchange exchange) : base((string)null)
    {
        Exchange = exchange;
        Text = Exchange.ExchangeName;
        Tag = Exchange.Id;
    }

    public override int CompareTo(object obj)
    {
        return Exchange.CompareTo((obj as ExchangeNode).Exchange);
    }
}
