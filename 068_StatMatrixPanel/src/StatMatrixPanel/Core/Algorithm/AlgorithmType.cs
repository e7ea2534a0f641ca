/*
 * Names two calculation kinds: Correlation is 0 and RSquare is 1.
 */
namespace StatMatrixPanel.Core.Algorithm;

public enum AlgorithmType
{
    Correlation,
    RSquare,
}
