namespace TradingPlatform.PresentationLayer.Plugins
{
	using System.Collections.Generic;
	using BusinessLayer;

	/// <summary>
	/// Represents container of expressions.
	/// </summary>
	public interface IExpressionContainer
	{
		/// <summary>
		/// Gets or sets name.
		/// </summary>
		string Name { get; set; }

		/// <summary>
		/// Gets or sets whether expression is enabled.
		/// </summary>
		bool Enabled { get; set; }

		/// <summary>
		/// Gets or sets whether container is collapsed.
		/// </summary>
		bool Collapsed { get; set; }

		/// <summary>
		/// Gets set of expressions.
		/// </summary>
		IList<IExpressionList> ExpressionLists { get; }
	}

	/// <summary>
	/// Represents list of expressions.
	/// </summary>
	public interface IExpressionList
	{
		/// <summary>
		/// Gets expressions.
		/// </summary>
		IList<IExpression> Expressions { get; }
	}

	/// <summary>
	/// Represents complex expression.
	/// </summary>
	public interface IExpression : ICustomizable
	{
		/// <summary>
		/// Gets or sets left operand.
		/// </summary>
		IExpressionOperand LeftOperand { get; set; }
	}

	/// <summary>
	/// Represents binary expression.
	/// </summary>
	public interface IBinaryExpression : IExpression
	{
		/// <summary>
		/// Gets or sets right operand.
		/// </summary>
		IExpressionOperand RightOperand { get; set; }

		/// <summary>
		/// Gets or sets condition of binary expression.
		/// </summary>
		ExpressionOperandCondition Condition { get; set; }
	}
}
