using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins
{
    /// <summary>
    /// Represents condition of expression operand comparison.
    /// </summary>
    public enum ExpressionOperandCondition
    {
        /// <summary>
        /// Greater
        /// </summary>
        Greater,

        /// <summary>
        /// Greater or equal
        /// </summary>
        GreaterOrEqual,

        /// <summary>
        /// Less
        /// </summary>
        Less,

        /// <summary>
        /// Less or equal
        /// </summary>
        LessOrEqual,

        /// <summary>
        /// Equal
        /// </summary>
        Equal,

        /// <summary>
        /// Not equal
        /// </summary>
        NotEqual,

        /// <summary>
        /// Contains
        /// </summary>
        Contains,

        /// <summary>
        /// Not contains
        /// </summary>
        NotContains,

        /// <summary>
        /// Cross
        /// </summary>
        Cross,

        /// <summary>
        /// Cross above
        /// </summary>
        CrossAbove,

        /// <summary>
        /// Cross below
        /// </summary>
        CrossBelow
    }
}
