// Stand-in for the trading platform's API: the rows of a group row; collapsing it hides them.
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableGroupRow
    {
        public List<TableRow> ChildRows { get; } = new List<TableRow>();

        public bool Expanded
        {
            get => !this.Collapsed;
            set
            {
                this.Collapsed = !value;
                foreach (var row in this.ChildRows)
                    row.VisibleByGrouping = value;
            }
        }

        public void Toggle() => this.Expanded = !this.Expanded;
    }
}
