// Stand-in for the trading platform's API: the items of one type that a table shows and that pass a test.
using System;
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class Table
    {
        public List<T> GetTableItems<T>(Func<T, bool> predicate)
            where T : TableItem => this.GetTableItems<T>().Where(predicate).ToList();
    }
}
