using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins
{
    /// <summary>
    /// Inteface which describes creation of condition  instances.
    /// </summary>
    public interface IExpressionModelFactory
    {
        /// <summary>
        /// Creates new instance of condition  model.
        /// </summary>
        IExpressionList CreateExpressionList();

        /// <summary>
        /// Creates new instance of condition  model.
        /// </summary>
        IBinaryExpression CreateBinaryExpression();

        /// <summary>
        /// Copies operand.
        /// </summary>
        /// <param name="source">Source operand.</param>
        /// <returns>Copy.</returns>
        IExpressionOperand GetCopy(IExpressionOperand source);

        /// <summary>
        /// Gets list of main settings.
        /// </summary>
        /// <param name="operand">Operand.</param>
        /// <returns>Main settings.</returns>
        IList<SettingItem> GetMainSettings(IExpressionOperand operand);

        /// <summary>
        /// Gets list of available operand conditions.
        /// </summary>
        /// <returns>Operand conditions.</returns>
        IEnumerable<ExpressionOperandCondition> GetAvailableOperandConditions();
    }
}
