/*
 * Enumerations for sort direction, optimization search mode and the value kinds of parameters.
 */
namespace BacktestOptimizePanel.Core {
	enum SortDirection {
		Ascending,
		Descending
	};

	enum OptimizationMode {
		None, 
		Exhaustive,
		Genetic
	};
	enum ParameterKind {
		Integer,
		Double,
		Boolean,
	};

}
