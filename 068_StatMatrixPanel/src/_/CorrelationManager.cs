namespace 쓖
{
    using CorrelationMatrixPanel;
    using StatMatrixPanel.Core.Algorithm;
    using TradingPlatform.BusinessLayer;
    using 쓖쓠 = global::StatMatrixPanel.ThemeManager;
    using 쓖쓴 = global::CorrelationMatrixPanel.Loader;
    using 쓖쒇 = global::StatMatrixPanel.ObjectStrategy.CorrelationFunction;
    using 쓖쒉 = global::StatMatrixPanel.MatrixPanelExporterProvider;

    /// <summary>
    /// Builds one shared CorrelationParams and hands it to the loader, matrix and table view, so
    /// later setter calls reach all of them.
    /// </summary>
    internal partial class CorrelationManager
    {
        public 쓖쓠 CellStyleHelper { get; set; }

        public 쓖쓴 Loader { get; private set; }

        public 쓖쒇 Matrix { get; private set; }

        public CorrelationParams CorrelationParams { get; private set; }

        internal 쓖쒉 TableView { get; private set; }

        internal CorrelationManager(쓖쓠 cellStyleHelper)
        {
            this.CellStyleHelper = cellStyleHelper;
        }

        /// <summary>
        /// Must run before any setter; until then CorrelationParams is null and SetTimeFrame,
        /// SetRange or SetAlgorithm would throw.
        /// </summary>
        internal void Initialize()
        {
            this.CorrelationParams = new CorrelationParams();
            this.Loader = new 쓖쓴(this.CorrelationParams);
            this.Matrix = new 쓖쒇(this.CorrelationParams);
            // Runs after Matrix is assigned, because the table view is built from it.
            this.TableView = new 쓖쒉(this.Matrix, this.CellStyleHelper);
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
