// Stand-in for the trading platform's API: an operand that stands for a named property of the object tested whose
// value is one of a list.
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer.Settings.Condition
{
    public partial class OperandObjectPropertySelector : ConditionOperandBase
    {
        public OperandObjectPropertySelector(string name, List<SelectItem> items) : base(ConditionOperandBaseType.CUSTOM_SELECT)
        {
            this.Name = name;
            this.Items = items;
        }

        public string Name { get; }
        public List<SelectItem> Items { get; }

        public override string ToString() => this.Name;
    }
}
