// Stand-in for the trading platform's API: an operand of an alert's expression: a value that the user enters (a
// number, a text, a time) or picks (a symbol, an account), edited as one setting named after its group.
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.CustomActions.Expressions.Operands
{
    public abstract partial class CustomOperand : IExpressionOperand
    {
        private readonly SettingItem value;

        protected CustomOperand(string group, ExpressionOperandDataType dataType, ExpressionOperandSide side, SettingItem value)
        {
            this.Group = group;
            this.DataType = dataType;
            this.OperandSide = side;
            this.value = value;
        }

        public string Group { get; }
        public string Name => this.Group;
        public string Title { get; set; }
        public string Description => this.ToString();
        public ExpressionOperandType OperandType => ExpressionOperandType.Binary;
        public ExpressionOperandDataType DataType { get; }
        public ExpressionOperandSide OperandSide { get; }
        public object Value => this.value.Value;

        public IList<SettingItem> Settings
        {
            get => new List<SettingItem> { this.value };
            set
            {
                if (value?.FirstOrDefault(s => s.Name == this.value.Name) is SettingItem item)
                    this.value.Value = item.Value;
            }
        }

        public override string ToString() => System.Convert.ToString(this.Value, System.Globalization.CultureInfo.InvariantCulture);
    }
}
