// Stand-in for the trading platform's API: an extra field of an account.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class AdditionalInfoItem
    {
        public string GroupInfo { get; set; }
        public string Id { get; set; }
        public string NameKey { get; set; }
        public string ToolTipKey { get; set; }
        public ComparingType DataType { get; set; }
        public AdditionalInfoItemFormatingType FormatingType { get; set; }
        public object Value { get; set; }
        public int SortIndex { get; set; }
    }
}
