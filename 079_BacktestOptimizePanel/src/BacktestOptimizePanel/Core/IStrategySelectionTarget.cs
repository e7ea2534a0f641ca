/*
 * Declares a target that takes a strategy selection, either with no argument or with a given
 * StrategyInfo.
 */
using TradingPlatform.BusinessLayer;

namespace BacktestOptimizePanel.Core {

	interface IStrategySelectionTarget {

		void SelectStrategy();

		void SelectStrategy(StrategyInfo strategy);
	}

}
