/*
 * Owns one shared CorrelationParams and the objects built on it. Initialize must run before any
 * setter, because until then CorrelationParams is null and the setters would throw. It passes that
 * same parameter object to the Loader and the CorrelationFunction matrix, then gives the matrix
 * and the theme manager to the exporter provider. Later SetTimeFrame, SetRange and SetAlgorithm
 * calls write into that shared parameter object rather than into the objects that received it.
 */
namespace CorrelationMatrixPanel
{
    using StatMatrixPanel.Core.Algorithm;
    using TradingPlatform.BusinessLayer;
    using ThemeManager = global::StatMatrixPanel.ThemeManager;
    using CorrelationFunction = global::StatMatrixPanel.ObjectStrategy.CorrelationFunction;
    using MatrixPanelExporterProvider = global::StatMatrixPanel.MatrixPanelExporterProvider;

    internal partial class CorrelationManager
    {
        public ThemeManager CellStyleHelper { get; set; }

        public Loader Loader { get; private set; }

        public CorrelationFunction Matrix { get; private set; }

        public CorrelationParams CorrelationParams { get; private set; }

        internal MatrixPanelExporterProvider TableView { get; private set; }

        internal CorrelationManager(ThemeManager cellStyleHelper)
        {
            this.CellStyleHelper = cellStyleHelper;
        }

        /// <summary>
        /// A second call replaces all four objects, including the parameter set, so earlier
        /// settings and references are dropped.
        /// </summary>
        internal void Initialize()
        {
            this.CorrelationParams = new CorrelationParams();
            this.Loader = new Loader(this.CorrelationParams);
            this.Matrix = new CorrelationFunction(this.CorrelationParams);
            this.TableView = new MatrixPanelExporterProvider(this.Matrix, this.CellStyleHelper);
        }

        internal void SetTimeFrame(Period timeFrame)
        {
            this.CorrelationParams.TimeFrame = timeFrame;
        }

        internal void SetRange(Period range)
        {
            this.CorrelationParams.Range = range;
        }

        internal void SetAlgorithm(AlgorithmType algorithm)
        {
            this.CorrelationParams.Algorithm = algorithm;
        }
    }
}
