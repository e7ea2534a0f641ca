namespace CorrelationMatrixPanel
{
    using StatMatrixPanel.Core.Algorithm;

    /// <summary>The name under which the panel (its MainWindow) sets the algorithm.</summary>
    internal partial class CorrelationManager
    {
        internal void SetCorrelationType(AlgorithmType algorithm) => this.SetAlgorithm(algorithm);
    }
}
