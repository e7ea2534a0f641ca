// Stand-in for the trading platform's API: an alert's condition: a left operand, a comparison and a right operand.
// Its settings are the operands' settings, each in a group named after its side, and the comparison.
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.CustomActions.Expressions
{
    public partial class BinaryExpression : IBinaryExpression
    {
        public const string LeftSettingsName = nameof(LeftSettingsName);
        public const string ConditionSettingName = nameof(ConditionSettingName);
        public const string RightSettingsName = nameof(RightSettingsName);

        public BinaryExpression(IExpressionOperand left, ExpressionOperandCondition condition, IExpressionOperand right)
        {
            this.LeftOperand = left;
            this.Condition = condition;
            this.RightOperand = right;
        }

        public IExpressionOperand LeftOperand { get; set; }
        public IExpressionOperand RightOperand { get; set; }
        public ExpressionOperandCondition Condition { get; set; }

        public IList<SettingItem> Settings
        {
            get => new List<SettingItem>
            {
                new SettingItemGroup(LeftSettingsName, this.LeftOperand?.Settings ?? new List<SettingItem>()),
                new SettingItemSelector(ConditionSettingName, this.Condition.GetDescription(),
                    System.Enum.GetValues<ExpressionOperandCondition>().Select(c => c.GetDescription()).ToList()),
                new SettingItemGroup(RightSettingsName, this.RightOperand?.Settings ?? new List<SettingItem>()),
            };
            set
            {
                foreach (var item in value ?? new List<SettingItem>())
                {
                    if (item.Name == LeftSettingsName && this.LeftOperand != null && item.Value is IList<SettingItem> left)
                        this.LeftOperand.Settings = left;
                    else if (item.Name == RightSettingsName && this.RightOperand != null && item.Value is IList<SettingItem> right)
                        this.RightOperand.Settings = right;
                    else if (item.Name == ConditionSettingName && item.Value is string text)
                    {
                        var condition = this.Condition;
                        if (text.TryParseDescription(ref condition))
                            this.Condition = condition;
                    }
                }
            }
        }

        public override string ToString() => $"{this.LeftOperand?.Title ?? this.LeftOperand?.Description} {this.Condition.GetDescription()} {this.RightOperand?.Description}";
    }
}
