namespace TradingPlatform.PresentationLayer.Plugins
{
	using BusinessLayer;

	/// <summary>
	/// Represents data type of operand value.
	/// </summary>
	public enum ExpressionOperandDataType
	{
		/// <summary>
		/// Number.
		/// </summary>
		Number,

		/// <summary>
		/// String.
		/// </summary>
		String,

		/// <summary>
		/// Date time.
		/// </summary>
		DateTime
	}

	/// <summary>
	/// Represents type of expression operand.
	/// </summary>
	public enum ExpressionOperandType
	{
		/// <summary>
		/// Binary.
		/// </summary>
		Binary,

		/// <summary>
		/// Unary.
		/// </summary>
		Unary
	}

	/// <summary>
	/// Represents side of operand in binary expression.
	/// </summary>
	public enum ExpressionOperandSide
	{
		/// <summary>
		/// Both.
		/// </summary>
		Both,

		/// <summary>
		/// Left.
		/// </summary>
		Left,

		/// <summary>
		/// Right.
		/// </summary>
		Right
	}

	/// <summary>
	/// Represents operand for expressions.
	/// </summary>
	public interface IExpressionOperand : ICustomizable
	{
		/// <summary>
		/// Gets group.
		/// </summary>
		string Group { get; }

		/// <summary>
		/// Gets name.
		/// </summary>
		string Name { get; }

		/// <summary>
		/// Gets title.
		/// </summary>
		string Title { get; }

		/// <summary>
		/// Gets description.
		/// </summary>
		string Description { get; }

		/// <summary>
		/// Gets operand type.
		/// </summary>
		ExpressionOperandType OperandType { get; }

		/// <summary>
		/// Gets the data type of value during execution.
		/// </summary>
		ExpressionOperandDataType DataType { get; }

		/// <summary>
		/// Gets which side operand can be located in expression.
		/// </summary>
		ExpressionOperandSide OperandSide { get; }
	}
}
