// Stand-in for the trading platform's API: an operand of a condition's item: a property of the object tested, or a
// value that the user entered. Two operands compare by their kind, then by their text.
using System;

namespace TradingPlatform.BusinessLayer.Settings.Condition
{
    public abstract partial class ConditionOperandBase : IComparable<ConditionOperandBase>
    {
        protected ConditionOperandBase(ConditionOperandBaseType valueType) => this.ValueType = valueType;

        public ConditionOperandBaseType ValueType { get; }

        public int CompareTo(ConditionOperandBase other)
        {
            if (other is null)
                return 1;
            int byKind = string.CompareOrdinal(this.GetType().FullName, other.GetType().FullName);
            return byKind != 0 ? byKind : string.CompareOrdinal(this.ToString(), other.ToString());
        }
    }
}
