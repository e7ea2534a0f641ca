// Stand-in for the trading platform's API: an alert's conditions (lists of expressions); its text is its conditions'.
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.PresentationLayer.Plugins.CustomActions.Expressions
{
    public partial class ExpressionContainer : IExpressionContainer
    {
        public string Name { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Collapsed { get; set; }
        public IList<IExpressionList> ExpressionLists { get; } = new List<IExpressionList>();

        public override string ToString() => string.Join(" or ", this.ExpressionLists.Select(l => string.Join(" and ", l.Expressions)));
    }
}
