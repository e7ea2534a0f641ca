// Stand-in for the trading platform's API: an operand that stands for a named property of the object tested.
namespace TradingPlatform.BusinessLayer.Settings.Condition
{
    public partial class OperandObjectProperty : ConditionOperandBase
    {
        public OperandObjectProperty(string name, ConditionOperandBaseType valueType) : base(valueType) => this.Name = name;

        public string Name { get; }

        public override string ToString() => this.Name;
    }
}
