// Stand-in for the trading platform's API: where an operand may stand in an expression (the left side, or the right
// side of a left operand's data type), optionally of a given group.
namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers.ExpressionControllers.Extensions
{
    public static partial class ExpressionOperandExtensions
    {
        public static bool IsSuitableForLeftSide(this IExpressionOperand operand) => operand.OperandSide != ExpressionOperandSide.Right;

        public static bool IsSuitableForLeftSide(this IExpressionOperand operand, string group) => operand.IsSuitableForLeftSide() && operand.Group == group;

        public static bool IsSuitableForRightSide(this IExpressionOperand operand, ExpressionOperandDataType leftDataType) =>
            operand.OperandSide != ExpressionOperandSide.Left && operand.DataType == leftDataType;

        public static bool IsSuitableForRightSide(this IExpressionOperand operand, ExpressionOperandDataType leftDataType, string group) =>
            operand.IsSuitableForRightSide(leftDataType) && operand.Group == group;
    }
}
