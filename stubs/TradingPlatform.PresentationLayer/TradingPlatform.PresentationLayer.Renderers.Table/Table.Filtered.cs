// Stand-in for the trading platform's API: the rows of one item type whose items pass a test.
using System;
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class Table
    {
        public IEnumerable<TableRow> GetRows<T>(Func<T, bool> predicate)
            where T : TableItem => this.GetRows<T>().Where(r => predicate((T)r.item)).ToList();
    }
}
