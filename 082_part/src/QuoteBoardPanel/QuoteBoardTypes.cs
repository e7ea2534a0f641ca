using System;

namespace QuoteBoardPanel
{
	internal enum FlowDirection
	{
		Forward = 0,
		Backward = 1
	}

	internal enum ScaleAxis
	{
		Primary = 0,
		Secondary = 1
	}

	internal enum RowCellType
	{
		Header = 0,
		Data = 1
	}

	/// <summary>
	/// Implementers pair a name with a TValue and must implement non-generic IComparable, so they
	/// can be sorted.
	/// </summary>
	internal interface INamedValueType<TValue> : IComparable
	{
		string Name { get; }
		TValue ValueType { get; }
	}
}
