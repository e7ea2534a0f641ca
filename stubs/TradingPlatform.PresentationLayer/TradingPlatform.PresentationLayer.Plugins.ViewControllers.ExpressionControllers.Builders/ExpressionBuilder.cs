// Stand-in for the trading platform's API: edits one binary expression through settings; changing the left operand
// keeps the comparison and the right operand only where they suit the left operand's data type.
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers.ExpressionControllers.Extensions;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers.ExpressionControllers.Models;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers.ExpressionControllers.Builders
{
    public abstract partial class ExpressionBuilder : ICustomizable
    {
        protected ExpressionBuilder(IExpression expression, ExpressionContainerViewControllerContext context)
        {
            this.Expression = (IBinaryExpression)expression;
            this.Context = context;
        }

        public IBinaryExpression Expression { get; }
        public ExpressionContainerViewControllerContext Context { get; }

        /// <summary>The user asked to remove the expression.</summary>
        public event Action Removed;

        public abstract IList<SettingItem> Settings { get; set; }

        public abstract void Build(Action callback);

        public void ChangeLeftOperand(IExpressionOperand operand)
        {
            this.Expression.LeftOperand = operand;
            var conditions = this.Context.Factory.GetAvailableConditions(operand.DataType).ToList();
            if (!conditions.Contains(this.Expression.Condition) && conditions.Count > 0)
                this.Expression.Condition = conditions[0];
            if (this.Expression.RightOperand == null || !this.Expression.RightOperand.IsSuitableForRightSide(operand.DataType))
                this.ChangeRightOperand(this.SelectRightOperand(this.Context.AvailableOperands.Where(o => o.IsSuitableForRightSide(operand.DataType)).ToList()));
        }

        public void ChangeRightOperand(IExpressionOperand operand) => this.Expression.RightOperand = operand;

        protected virtual IExpressionOperand SelectRightOperand(List<IExpressionOperand> operands) => operands.FirstOrDefault();

        protected void OnRemoved() => this.Removed?.Invoke();

        /// <summary>An operand's further settings were changed on their own screen.</summary>
        protected void OperandSettingChangeHandler(IExpressionOperand operand)
        {
            if (ReferenceEquals(operand, this.Expression.LeftOperand))
                this.ChangeLeftOperand(operand);
        }
    }
}
