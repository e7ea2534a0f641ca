/*
 * Reduces two double arrays to one double; ref lets implementations replace either caller array.
 */
namespace StatMatrixPanel.Core.Algorithm;

public interface IAlgorithm
{
    double Calculate(ref double[] l1, ref double[] l2);
}
