// Stand-in for the trading platform's API: exchanges compare (e.g. as drop-down values) by their order.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class Exchange : IComparable
    {
        int IComparable.CompareTo(object obj) => this.CompareTo(obj as Exchange);
    }
}
